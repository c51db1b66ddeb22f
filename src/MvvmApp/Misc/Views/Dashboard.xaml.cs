/*
 * Serves as the app's start dashboard: construction logs an analytics event, builds the XAML, adds
 * a toolbar burger button, and starts loading the current promotion data that becomes the page's
 * binding context. The burger button and CloseBurgerMenu both locate a side drawer by name among
 * the page's template children and set its open state. Each appearance refreshes the highlights
 * element. The remaining button handlers each create a fresh destination page and push it onto the
 * navigation stack.
 */
using System;
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Catalog.NewestProducts.Views;
using QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.Views;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    /// <summary>
    /// Dashboard
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard : ContentPage, IPageLifetime
    {
        #region Fields

        /// <summary>
        /// Created once by SetupBurgerMenu; a non-null value marks that the toolbar item has
        /// already been added.
        /// </summary>
        ToolbarItem burgerMenu;

        #endregion

        // ***************************************************************************************
        // CONSTRUCTORS
        // ***************************************************************************************

        #region Constructors

        public Dashboard() : base()
        {
            // Records one "Open Page" event per constructed instance, not per appearance.
            Analytics.TrackEvent("Open Page", new Dictionary<string, string>() { { "page", "Dashboard" } });

            InitializeComponent();
            // Runs after InitializeComponent so the toolbar item is added to the page the XAML has
            // already built.
            SetupBurgerMenu();
            // The promotion load is not awaited here, because constructors cannot await. Its task
            // is kept so other code can await it or observe a failure.
            Initializing = SetupBadgeOfCurrentDaydealPromotions();
        }

        #endregion

        // ***************************************************************************************
        // OVERRIDDEN MEMBERS
        // ***************************************************************************************

        #region Overridden members

        public void CleanupPage()
        {
        }

        /// <summary>
        /// Holds the promotion-loading task started in the constructor; it completes once
        /// BindingContext has been replaced.
        /// </summary>
        public Task Initializing
        {
            get;
            set;
        }

        /// <summary>
        /// Replaced on every OnAppearing, so it always refers to the most recent highlights
        /// refresh.
        /// </summary>
        public Task InitializingHighlights
        {
            get;
            set;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including a return from a pushed page, so the highlights
            // are reloaded each time the dashboard is shown.
            InitializingHighlights = highlights.RefreshItems();
        }

        void BurgerMenu_Clicked(object sender, EventArgs e)
        {
            // The drawer is looked up on each click rather than cached.
            var burgerDrawer = FindTemplateElementByName(this, "sideMenu");

            burgerDrawer.IsOpen = !burgerDrawer.IsOpen;
            // Gestures are enabled only while the drawer is open, so a swipe can close it but
            // cannot open it.
            burgerDrawer.AreGesturesEnabled = burgerDrawer.IsOpen;
        }

        /// <summary>
        /// Unlike BurgerMenu_Clicked, this always leaves the drawer closed, whatever its current
        /// state.
        /// </summary>
        public void CloseBurgerMenu()
        {
            var burgerDrawer = FindTemplateElementByName(this, "sideMenu");

            burgerDrawer.IsOpen = false;
            burgerDrawer.AreGesturesEnabled = burgerDrawer.IsOpen;
        }

        /// <summary>
        /// Returns the first RadSideDrawer with the given name found among the page's internal
        /// children. It returns null when the page is not an IPageController or no child contains a
        /// match.
        /// </summary>
        Telerik.XamarinForms.Primitives.RadSideDrawer FindTemplateElementByName(Page page, string name)
        {
            var pageController = page as IPageController;
            if (pageController == null)
            {
                return null;
            }

            foreach (var child in pageController.InternalChildren)
            {
                // FindByName searches the name scope of each child in turn, so the first child
                // that contains the name wins.
                var item = child.FindByName<Telerik.XamarinForms.Primitives.RadSideDrawer>(name);
                if (item != null)
                {
                    return item;
                }
            }

            return null;
        }
        #endregion

        // ***************************************************************************************
        // EVENT HANDLER
        // ***************************************************************************************

        #region Event handler

        async void OnButtonClicked_accessoriesWizard(object sender, EventArgs e)
        {
            var firstPage = new AccessoriesWizardPage()
            {
                Title = ApplicationResources.PAGE_TAG_ACCESSORIES_WIZARD
            };
            await Navigation.PushAsync(firstPage);
        }

        async void OnButtonClicked_helpMeFind(object sender, EventArgs e)
        {
            // The startWithFirstQuestion argument is set to true for the "help me find" entry
            // point.
            var firstPage = new PlatformWizard(startWithFirstQuestion: true)
            {
                Title = ApplicationResources.PAGE_TAG_HELP_ME_FIND
            };
            await Navigation.PushAsync(firstPage);
        }

        async void OnButtonClicked_hpSolutions(object sender, EventArgs e)
        {
            var firstPage = new HpSolutionsPage()
            {
                Title = ApplicationResources.PAGE_TAG_HP_SOLUTIONS
            };
            await Navigation.PushAsync(firstPage);
        }

        async void OnButtonClicked_newProducts(object sender, EventArgs e)
        {
            var firstPage = new NewestProductsPage()
            {
                Title = ApplicationResources.PAGE_TAG_NEW_PRODUCTS
            };
            await Navigation.PushAsync(firstPage);
        }

        async void OnButtonClicked_promotions(object sender, EventArgs e)
        {
            var firstPage = new PromotionPage()
            {
                Title = ApplicationResources.PAGE_TAG_PROMOTIONS_AND_GARAGE_SALE
            };
            await Navigation.PushAsync(firstPage);
        }

        private async void OnButtonClicked_technologyExplained(object sender, EventArgs e)
        {
            var firstPage = new TechnologyPage() { Title = ApplicationResources.PAGE_TAG_TECHNOLOGY_EXPLAINED };
            await Navigation.PushAsync(firstPage);
        }

        private async void OnButtonClicked_education(object sender, EventArgs e)
        {
            var firstPage = new EducationPage() { Title = ApplicationResources.PAGE_TAG_EDUCATION };
            await Navigation.PushAsync(firstPage);
        }

        private async void OnButtonClicked_news(object sender, EventArgs e)
        {
            var firstPage = new NewsPage() { Title = ApplicationResources.PAGE_TAG_NEWS_AND_EVENTS };
            await Navigation.PushAsync(firstPage);
        }

        void SetupBurgerMenu()
        {
            // Makes repeated calls harmless, so only one burger item is ever added.
            if (burgerMenu != null)
            {
                return;
            }

            burgerMenu = new ToolbarItem
            {
                Icon = "HamburgerMenu.png",
                Priority = 0,
                Order = ToolbarItemOrder.Primary
            };

            burgerMenu.Clicked += BurgerMenu_Clicked;
            this.ToolbarItems.Add(burgerMenu);
        }

        async void OnButtonClicked_search(object sender, EventArgs e)
        {
            // Unlike the other destinations, no Title is set here, so the search page keeps its
            // own.
            var searchPage = new SearchPage();
            await this.Navigation.PushAsync(searchPage);
        }

        async Task SetupBadgeOfCurrentDaydealPromotions()
        {
            var promotionViewModel = new PromotionViewModel();

            // BindingContext is assigned only after this load completes, so bindings see the
            // loaded promotion data rather than an empty model.
            await promotionViewModel.LoadCurrentPromotionAndPromotionSkusAsync();

            BindingContext = promotionViewModel;
        }

        #endregion
    }
}
