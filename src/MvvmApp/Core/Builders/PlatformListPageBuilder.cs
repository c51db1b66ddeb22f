/*
 * Builds the platform list page with a new view model each time, ignoring the URI it is given.
 */
using System;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Core.Builders
{
    public class PlatformListPageBuilder : IPageBuilder
    {
        public Page Build(Uri uri)
        {
            return new PlatformListPage(new PlatformListViewModel());
        }
    }
}
