/*
 * Code-behind for a search page that creates its own view model over a REST search service, binds
 * it and logs the page opening to App Center Analytics. Each edit of the search box shows or hides
 * the clear icon and either refreshes or empties the view model's results. Tapping a result hands
 * navigation to that item's view model, and CleanupPage removes the text handler added during
 * setup.
 */
using System;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage, IPageLifetime
    {
        /// <summary>
        /// Queries must be longer than this, because the check is strictly greater-than: "ab"
        /// clears the results, while "abc" triggers a search.
        /// </summary>
        public const int SEARCH_INPUT_THRESHHOLD = 2;
      
        public SearchPage()
        {
            InitializeComponent();
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "SearchPage" } });
            ViewModel = new SearchViewModel(new SearchRestService());
            BindingContext = ViewModel;

            SetupSearchPage();
        }



        private void SetupSearchPage()
        {
            // CleanupPage undoes this subscription.
            SearchInput.TextChanged += SearchInput_TextChanged;
            ClearSearchInputIcon.IsVisible = false;
        }

        private void ReSetupSearchPage()
        {
            ClearSearchInputIcon.IsVisible = true;
        }

        SearchViewModel ViewModel
        {
            get; set;
        }


        #region IPageLifetime implementation

        public void CleanupPage()
        {
            SearchInput.TextChanged -= SearchInput_TextChanged;
        }

        #endregion

        async void SearchInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Length == 0)
            {
                ClearSearchInputIcon.IsVisible = false;
            }
            else
            {
                ClearSearchInputIcon.IsVisible = true;
            }

            // Results are only fetched above the threshold, so short or erased queries leave an
            // empty list instead of stale matches.
            if (e.NewTextValue.Length > SEARCH_INPUT_THRESHHOLD)
            {
                await ViewModel.RefreshItems();
            }
            else
            {
                ViewModel.Items.Clear();
            }
        }




        async void SearchResultList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;
            // The result item's own view model performs the navigation.
            await (e.Item as SearchResultItemViewModel).GoToResult();
        }


        private void ClearSearchInput_Clicked(object sender, EventArgs e)
        {
            // Changing the text raises TextChanged, which hides the icon and clears the results.
            SearchInput.Text = "";
        }


    }
}
