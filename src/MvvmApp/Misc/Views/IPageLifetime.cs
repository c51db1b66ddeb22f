/*
 * Internal contract with a single call for cleaning up a page.
 */
namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    internal interface IPageLifetime
    {
        void CleanupPage();
    }
}
