/*
 * Builds a Xamarin.Forms Page from the System.Uri it is given.
 */
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Core
{
    public interface IPageBuilder
    {
        Page Build(System.Uri uri);
    }
}
