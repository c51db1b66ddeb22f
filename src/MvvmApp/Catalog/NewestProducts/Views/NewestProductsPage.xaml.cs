/*
 * Lists the newest notebooks, desktops and displays in three views. The constructor logs a
 * page-open analytics event, builds the XAML, creates one view model per family and starts setup,
 * which binds each list view and then loads its items. Opening an item's details pushes a details
 * page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Catalog.NewestProducts.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Catalog.NewestProducts.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewestProductsPage : ContentPage
    {
        /// <summary>
        /// Holds the setup task, so a failed refresh faults this task rather than the constructor.
        /// </summary>
        private readonly Task _initializing;
        private readonly NewestProductsListViewModel _platformListDesktop;
        private readonly NewestProductsListViewModel _platformListDisplay;
        private readonly NewestProductsListViewModel _platformListMobile;

        public NewestProductsPage()
        {
            Analytics.TrackEvent("Open Page", new Dictionary<string, string>
            {
                {"page", "NewestProductsPage"}
            });

            // Creates the named list views that SetupPage binds, so it must run first.
            InitializeComponent();
            _platformListMobile = new NewestProductsListViewModel(PlatformFamily.Notebooks);
            _platformListDesktop = new NewestProductsListViewModel(PlatformFamily.Desktops);
            _platformListDisplay = new NewestProductsListViewModel(PlatformFamily.Displays);
            // Runs synchronously up to its first await, so the bindings are set before the
            // constructor returns.
            _initializing = SetupPage();
        }

        private async void NewProductsListView_OpenDetailsClicked(PlatformListItem item)
        {
            // A null item is ignored.
            if (item != null)
            {


                var detailsPage = new PlatformDetailsPage(new PlatformDetailsViewModel(item));
                await Navigation.PushAsync(detailsPage);

            }
        }

        private async Task SetupPage()
        {
            platformListViewDesktop.BindingContext = _platformListDesktop;
            platformListViewMobile.BindingContext = _platformListMobile;
            platformListViewDisplay.BindingContext = _platformListDisplay;
            // The three loads run one after another, not in parallel.
            await _platformListDesktop.RefreshItems();
            await _platformListMobile.RefreshItems();
            await _platformListDisplay.RefreshItems();
        }
    }
}
