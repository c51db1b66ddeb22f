/*
 * Shows SKUs matching the applied filters and family: the constructor builds the view model, binds
 * the page to it and asks it to load items, and tapping a result opens it with the view model's
 * current filter text.
 */
using QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterResultsPage : ContentPage, IPageLifetime
    {
        public FilterResultsPage(IEnumerable<Filter> appliedFilters, string family)
        {
            InitializeComponent();

            Analytics.TrackEvent("Open Page", new Dictionary<string, string> { {"page", "FilterResultsPage"} });

            ViewModel = new FilterSkusViewModel(appliedFilters, family);

            BindingContext = ViewModel;
            // Items are loaded only after the binding context is set, so the list shows the
            // refreshed results.
            SetupSearchPage();
        }


        void SetupSearchPage()
        {
            ViewModel.RefreshItems();
        }

        FilterSkusViewModel ViewModel { get; set; }

        public void CleanupPage()
        {
        }

        async void SearchResultList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A tap event without an item is ignored.
            if (e.Item == null) return;
            await (e.Item as SearchResultItemViewModel).GoToResultWithFilter(ViewModel.FilterText);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            // Goes back to the previous page on the navigation stack.
            Navigation.PopAsync();
        }
    }
}
