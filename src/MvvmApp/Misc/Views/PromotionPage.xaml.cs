using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.ViewModels;
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    // Xaml Guide: https://docs.microsoft.com/en-us/xamarin/xamarin-forms/xaml/
    // Can be compiled - should be compiled: https://docs.microsoft.com/en-us/xamarin/xamarin-forms/xaml/xaml-basics/xaml-compilation?tabs=vswin

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionPage : ContentPage
    {
        // A Task is a task item that will be run on the Main Thread
        // In our case we want to manipulate the PageTemplate, which should only be done on the Main Thread.
        public Task Initializing { get; set; }

        /// <summary>
        /// Records the page view once per page instance, before the XAML is loaded, so it is
        /// counted even when loading fails.
        /// </summary>
        public PromotionPage(PromotionTab tab = PromotionTab.Daydeals)
        {
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "PromotionPage" } });

            InitializeComponent();

            // The task is kept so callers can await or observe the setup; the constructor itself
            // cannot await it.
            Initializing = SetupPage(tab);
        }

        private async Task SetupPage(PromotionTab tab)
        {
            // The tab fields exist only after InitializeComponent, so this must run after it.
            this.promotionTab.HeaderText = ApplicationResources.PAGE_TAG_PROMOTIONS;
            this.garageSalesTab.HeaderText = ApplicationResources.PAGE_TAG_GARAGE_SALE;
            // The tab that a link names is shown.
            this.garageSalesTab.IsSelected = tab == PromotionTab.GarageSales;

            PromotionViewModel currentPromotionViewModel = new PromotionViewModel();
            // Code after this await runs later, so the first tab may show briefly before the
            // switch below.
            await currentPromotionViewModel.LoadCurrentPromotionAndPromotionSkusAsync();

            // When promotions exist, the tab view's own default selection is left as it is.
            if (currentPromotionViewModel.PromotionsIsEmpty)
            {
                // Only if we have no promotions, switch to the second tab
                this.garageSalesTab.IsSelected = true;
            }
        }
    }
}
