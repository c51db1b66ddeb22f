/*
 * Shows three platform lists (notebooks, desktops and displays), each backed by its own
 * PlatformListViewModel, and opens a details page for a chosen item. The constructor logs a
 * page-open event and creates the view models. It then starts SetupPage, which binds each list
 * view to its model and refreshes the lists one after another. The resulting task is stored in
 * Initializing, and the constructor does not wait for it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.AppCenter.Analytics;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HpSolutionsPage : ContentPage, IPageLifetime
    {
        private Task Initializing;

        private ViewModels.PlatformListViewModel platformListDesktop;

        private ViewModels.PlatformListViewModel platformListDisplay;

        private ViewModels.PlatformListViewModel platformListMobile;

        public HpSolutionsPage()
		{
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "HpSolutionsPage" } });

            // InitializeComponent has to run before SetupPage, because SetupPage sets the binding
            // context on the named list views that this call creates.
            this.InitializeComponent();

            this.platformListMobile = new ViewModels.PlatformListViewModel(Models.PlatformDetails.PlatformFamily.Notebooks);
            this.platformListDesktop = new ViewModels.PlatformListViewModel(Models.PlatformDetails.PlatformFamily.Desktops);
            this.platformListDisplay = new ViewModels.PlatformListViewModel(Models.PlatformDetails.PlatformFamily.Displays);

            this.Initializing = this.SetupPage();
		}

        public void CleanupPage()
        {
        }

        private async void PlatformListView_OpenDetailsClicked(Models.PlatformDetails.PlatformListItem item)
        {
            if (item != null)
            {
                Views.PlatformDetailsPage platformDetailsPage = new PlatformDetailsPage(new ViewModels.PlatformDetailsViewModel(item));

                await this.Navigation.PushAsync(platformDetailsPage);
            }
        }

        private async Task SetupPage()
        {
            this.platformListViewDesktop.BindingContext = this.platformListDesktop;
            this.platformListViewMobile.BindingContext = this.platformListMobile;
            this.platformListViewDisplay.BindingContext = this.platformListDisplay;

            // Each refresh waits for the one before it, so an exception in the desktop refresh
            // stops the mobile and display refreshes.
            await this.platformListDesktop.RefreshItems();
            await this.platformListMobile.RefreshItems();
            await this.platformListDisplay.RefreshItems();
        }
    }
}
