/*
 * Drives the catalogue screens end to end. Each test starts the app through TestHost, taps
 * Dashboard tiles, rows and buttons through the Ui helpers, and asserts on the pages the shared
 * NavigationPage then shows. Start sets the nav field that Top reads, so Start must run before
 * Top, Tile or nav is used. Loaded handles the asynchronous loading: it awaits a page's
 * initializing task, found by reflection, then polls until the bound view model is no longer busy.
 * A few tests build filters, list items and view models directly, and two point the REST address
 * at a port with no server, restoring it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Catalog.ProductsCardView.Views;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.MvvmApp.Misc.Views.Components;
using QualaFen.Portable.ViewModels;
using QualaFen.Portable.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using SkuSpecs = QualaFen.Portable.MvvmApp.Misc.ViewModels.SkuDetailsViewModel;

namespace QualaFen.Portable.Tests
{
    /// <summary>The catalogue jobs, started as the host starts the app and reached as a user reaches them.</summary>
    [Collection("server")]
    public class CatalogJobTests
    {
        /// <summary>
        /// Navigation root of the app started by Start. It is null until Start runs; after that Top
        /// reads the page on top of its stack.
        /// </summary>
        NavigationPage nav;

        Page Top => nav.CurrentPage;

        /// <summary>
        /// Awaits both Dashboard loads, Initializing and then InitializingHighlights, so the
        /// Dashboard has finished loading before a test taps anything on it.
        /// </summary>
        async Task<Dashboard> Start()
        {
            nav = (NavigationPage)TestHost.StartApp().MainPage;
            var dashboard = (Dashboard)nav.RootPage;
            await dashboard.Initializing;
            await dashboard.InitializingHighlights;
            return dashboard;
        }

        /// <summary>Taps the Dashboard tile with that text; waits for the page it opens to load.</summary>
        async Task<Page> Tile(Dashboard dashboard, string text)
        {
            // Single throws unless exactly one tile carries that label. The tap is sent to the
            // tile's Content, cast to View.
            Ui.Tap((View)Ui.Tree(dashboard).OfType<DashboardItem>().Single(t => t.LabelText == text).Content);
            // Top is read after the tap, so Loaded waits on the page the tap pushed. If the tap
            // pushes nothing, it waits on the page already on top.
            await Loaded(Top);
            return Top;
        }

        /// <summary>Waits for the load a page starts: its (private) Initializing task, then its view model's.</summary>
        static async Task Loaded(BindableObject page)
        {
            // Matches a member of any visibility whose name, with leading underscores stripped and
            // lower-cased, is initializing. A field _initializing and a property Initializing both
            // qualify, and the first one found is taken.
            var member = page.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name.TrimStart('_').ToLower() == "initializing");
            // Pages without such a member go straight to the busy check. The member's value is
            // cast to Task and awaited.
            if (member != null)
                await (Task)(member is FieldInfo f ? f.GetValue(page) : ((PropertyInfo)member).GetValue(page));
            // Polls until the binding context is not a BaseViewModel with IsBusy set. A context of
            // another type, or no context, passes at once.
            await TestHost.Until(() => !(page.BindingContext is MvvmApp.Core.ViewModels.BaseViewModel vm && vm.IsBusy));
        }

        /// <summary>
        /// Counts every StackLayout with at least one gesture recognizer as a tappable card, in the
        /// order Ui.Tree yields them, so card indexes follow that order.
        /// </summary>
        static List<StackLayout> Cards(Element element) => Ui.Tree(element).OfType<StackLayout>().Where(s => s.GestureRecognizers.Count > 0).ToList();

        /// <summary>
        /// Finds the named PlatformListView on the page, then the ListView named PlatformList
        /// inside it.
        /// </summary>
        static ListView PlatformRows(Page page, string name) => page.FindByName<PlatformListView>(name).FindByName<ListView>("PlatformList");

        /// <summary>
        /// Casts an items source to platform list items and takes their names in order.
        /// </summary>
        static IEnumerable<string> Names(object list) => ((IEnumerable<PlatformListItemViewModel>)list).Select(p => p.Name);

        [Fact]
        public async Task SolutionsListPlatformsByFamilyAndOpenTheirDetails()
        {
            var page = Assert.IsType<HpSolutionsPage>(await Tile(await Start(), ApplicationResources.PAGE_TAG_HP_SOLUTIONS));
            // Each family's list is compared in order, so these asserts also pin the order within
            // each family.
            Assert.Equal(new[] { "Notebook A14", "Notebook B15", "Notebook C13 Convertible" }, Names(PlatformRows(page, "platformListViewMobile").ItemsSource));
            Assert.Equal(new[] { "Desktop Tower T2", "Desktop Mini M1" }, Names(PlatformRows(page, "platformListViewDesktop").ItemsSource));
            Assert.Equal(new[] { "Display D24", "Display D27" }, Names(PlatformRows(page, "platformListViewDisplay").ItemsSource));

            // Raises a row tap as a user tap would. Row 1 of the display list is Display D27, and
            // its name becomes the details page title.
            PlatformRows(page, "platformListViewDisplay").NotifyRowTapped(1, null);
            await Loaded(Top);
            Assert.Equal("Display D27", Assert.IsType<PlatformDetailsPage>(Top).Title);

            // The bottom bar opens the solutions too.
            Ui.Click(Ui.Tree(Top).OfType<BottomNavigationBar>().Single().FindByName<Button>("buttonHpSolutions"));
            // The bottom bar's navigation can finish later, so Until polls a selector that yields
            // null until a solutions page is on top.
            Assert.IsType<HpSolutionsPage>(await TestHost.Until(() => Top as HpSolutionsPage));
        }

        [Fact]
        public async Task NewProductsShowTheNewestOfEachFamily()
        {
            var page = await Tile(await Start(), ApplicationResources.PAGE_TAG_NEW_PRODUCTS);

            // The lists are looked up by family suffix, so lists holds Mobile, Desktop and Display
            // at indexes 0, 1 and 2.
            var lists = new[] { "Mobile", "Desktop", "Display" }.Select(n => page.FindByName<ProductsCardListView>("platformListView" + n)).ToList();
            // Each list here is a subset of its family's list on the solutions page. Notebook B15,
            // Desktop Mini M1 and Display D27 do not appear.
            Assert.Equal(new[] { "Notebook A14", "Notebook C13 Convertible" }, Names(lists[0].Platforms));
            Assert.Equal(new[] { "Desktop Tower T2" }, Names(lists[1].Platforms));
            Assert.Equal(new[] { "Display D24" }, Names(lists[2].Platforms));

            // The second card of the mobile list matches the second name asserted above.
            Ui.Tap(Cards(lists[0])[1]);
            await Loaded(Top);
            Assert.Equal("Notebook C13 Convertible", Assert.IsType<PlatformDetailsPage>(Top).Title);
        }

        [Fact]
        public async Task PlatformDetailsShowMediaAndOpenQuickSpecsSkusAndAccessories()
        {
            // Row 0 of the mobile list is Notebook A14, so this opens its details page.
            PlatformRows(await Tile(await Start(), ApplicationResources.PAGE_TAG_HP_SOLUTIONS), "platformListViewMobile").NotifyRowTapped(0, null);
            var page = Top;
            await Loaded(page);
            Assert.Equal("Notebook A14", page.Title);
            Assert.Contains("light notebook", ((PlatformDetailsViewModel)page.BindingContext).Description.Html);
            // In tree order, the first four labels are the headline followed by three feature
            // lines.
            Assert.Equal(new[] { "Light and secure for every day", "14\" screen", "Up to 16 hours battery", "Fingerprint reader" },
                Ui.Tree(page).OfType<Label>().Select(l => l.Text).Take(4));

            // Images before videos: an image opens full size (a tap closes it), a video goes to the player.
            var media = Ui.Tree(page.FindByName<Telerik.XamarinForms.Primitives.RadSlideView>("slideView")).OfType<MediaView>().ToList();
            // The slide view holds the media in the order image, then video.
            Assert.Equal(new[] { "image", "video" }, media.Select(m => m.MediaFile.ContentType));
            Ui.Tap(Ui.Tree(media[0]).OfType<FFImageLoading.Forms.CachedImage>().Single());
            // The full-size page's content is a Grid. Tapping its second child closes it, which
            // leaves the details page on top again.
            Ui.Tap(((Grid)Assert.IsType<ImageDetailPage>(Top).Content).Children[1]);
            Assert.Same(page, Top);
            // The player's source ends with the media path, so the relative file has been joined
            // to a server address.
            Assert.EndsWith("/media/notebook-a14.mp4", Ui.Tree(media[1]).OfType<Octane.Xamarin.Forms.VideoPlayer.VideoPlayer>().Single().Source.Uri);
            Ui.Tap(media[1].FindByName<Image>("playVideoButton"));
            // Tapping the play button hides it.
            Assert.False(media[1].FindByName<Image>("playVideoButton").IsVisible);

            // ConsoleOutput captures what the click writes to the console. The pattern expects an
            // open command for the spec PDF on the loopback test server, on any port.
            Assert.Matches(@"open http://127\.0\.0\.1:\d+/media/notebook-a14-specs\.pdf",
                TestHost.ConsoleOutput(() => Ui.Click(page, ApplicationResources.COMMAND_DOWNLOAD_QUICKSPECS)));

            Ui.Click(page, ApplicationResources.COMMAND_OPEN_SKUS);
            await Loaded(Top);
            // The platform lists three SKUs. The list page is popped so the details page is on top
            // before the next command.
            Assert.Equal(3, ((SkuListViewModel)Assert.IsType<SkuListPage>(Top).BindingContext).Items.Count);
            await nav.PopAsync();

            Ui.Click(page, ApplicationResources.COMMAND_RECOMMENDED_ACCESSORIES);
            await Loaded(Top);
            Assert.Equal(new[] { "Bags", "Docks", "Mice and keyboards" }, Assert.IsType<AccessoryCategoriesPage>(Top).ViewModel.Items.Select(c => c.Name));

            // Details without a quick-spec address turn the button off.
            var quickSpecs = Ui.Tree(page).OfType<Button>().Single(b => b.Text == ApplicationResources.COMMAND_DOWNLOAD_QUICKSPECS);
            Assert.True(quickSpecs.IsEnabled);
            ((PlatformDetailsViewModel)page.BindingContext).UpdateFromModel(new PlatformDetails { Id = 1, Name = "Notebook A14" });
            Assert.False(quickSpecs.IsEnabled);

            // A picture without a full address shows nothing.
            media[0].MediaFile = new MediaFile { ContentType = "image", Url = "media/notebook-a14.jpg" };
            Assert.Empty(media[0].FindByName<Grid>("MediaContainer").Children);
        }

        [Fact]
        public async Task SkuListShowsPricesAndOpensTheSpecs()
        {
            var solutions = await Tile(await Start(), ApplicationResources.PAGE_TAG_HP_SOLUTIONS);
            // The last Button in row 0 of the mobile list opens the SKU list directly, without
            // going through the details page.
            Ui.Click(Ui.Tree(Ui.Row(PlatformRows(solutions, "platformListViewMobile"), 0)).OfType<Button>().Last());
            var page = Assert.IsType<SkuListPage>(Top);
            await Loaded(page);

            Assert.Equal("Notebook A14", page.Title);
            var rows = page.FindByName<ListView>("skuList");
            // Returns the visible, non-empty label texts of one row, in tree order.
            IEnumerable<string> Shown(int i) => Ui.Tree(Ui.Row(rows, i)).OfType<Label>().Where(l => l.IsVisible && !string.IsNullOrEmpty(l.Text)).Select(l => l.Text);
            // Row 0 has no discount, so only the number, description and price are shown.
            Assert.Equal(new[] { "A14-8-256", "Notebook A14, 8 GB memory, 256 GB drive", "CHF 899.00" }, Shown(0));
            // Row 1 is discounted. After the number and description come the list price, the price
            // less 10 percent (1’199.00 × 0.9 = 1’079.10), the percentage and the end date.
            Assert.Equal(new[] { "CHF 1’199.00", "CHF 1’079.10", "10%", " " + ApplicationResources.UNTIL + ": 31. Dez.  " }, Shown(1).Skip(2));

            // Specs: product number and price first, then the specs by name.
            rows.NotifyRowTapped(1, null);
            // SKU details open modally, so the test looks for them on the modal stack rather than
            // the navigation stack.
            var details = Assert.IsType<MvvmApp.Misc.Views.SkuDetailsPage>(nav.Navigation.ModalStack.Single());
            await details.Initializing;
            var specs = ((SkuSpecs)details.BindingContext).Specs;
            // Product number and price come first, then the spec names sorted by name: Drive,
            // Memory, Screen, Weight.
            Assert.Equal(new[] { ApplicationResources.PRODUCT_NUMBER, ApplicationResources.PRODUCT_PRICE, "Drive", "Memory", "Screen", "Weight" }, specs.Keys);
            // Tapped row 1 is the A14-16-512 SKU, listed at CHF 1’199.00 in the row assert above.
            Assert.Equal(new[] { "A14-16-512", "CHF 1’199.00", "512 GB" }, specs.Values.Take(3));
            Ui.Tap(details.FindByName<Image>("Close"));
            // Tapping the Close image removes the modal page.
            Assert.Empty(nav.Navigation.ModalStack);
        }

        [Fact]
        public async Task TechnologyStepsThroughACategoryAndOpensItsProducts()
        {
            var categories = (await Tile(await Start(), ApplicationResources.PAGE_TAG_TECHNOLOGY_EXPLAINED)).FindByName<StackLayout>("techCategoryListView");
            // The category list is a StackLayout inside the page, so Loaded is run on it and on
            // its binding context.
            await Loaded(categories);
            var cards = Cards(categories);
            // The first label of each card is the category name.
            Assert.Equal(new[] { "Security and power", "Display" }, cards.Select(c => Ui.Tree(c).OfType<Label>().First().Text));

            Ui.Tap(cards[1]);
            var page = Assert.IsType<TechnologyDetailsPage>(Top);
            var technologies = (TechDetailsListViewModel)page.BindingContext;
            await Loaded(page);
            Assert.Equal("Display", page.Title);
            Assert.Equal("Low Blue Light", technologies.CurrentItem.Name);

            // Previous and next go round; a tapped technology is shown.
            var list = page.FindByName<ListView>("techListView");
            // The three header buttons act as previous at index 0, products at 1 and next at 2.
            // With two technologies, next goes Low Blue Light, then Wide Color, then back to Low
            // Blue Light, and previous from Low Blue Light wraps to Wide Color.
            var buttons = Ui.Tree(((IListViewController)list).HeaderElement).OfType<Button>().ToList();
            Ui.Click(buttons[2]);
            Assert.Equal("Wide Color", technologies.CurrentItem.Name);
            Ui.Click(buttons[2]);
            Assert.Equal("Low Blue Light", technologies.CurrentItem.Name);
            Ui.Click(buttons[0]);
            Assert.Equal("Wide Color", technologies.CurrentItem.Name);
            list.NotifyRowTapped(0, null);
            Assert.Equal("Low Blue Light", technologies.CurrentItem.Name);

            // The products button opens the platforms that have the current technology, Low Blue
            // Light.
            Ui.Click(buttons[1]);
            var products = Assert.IsType<PlatformListPage>(Top);
            await Loaded(products);
            Assert.Equal(ApplicationResources.PAGE_TAG_PRODUCTS_WITH + " Low Blue Light", products.Title);
            Assert.Equal(new[] { "Notebook B15", "Display D24" }, Names(((PlatformListViewModel)products.BindingContext).Items));

            // Without the backend the categories stay empty and the connection error is shown.
            var alerts = new List<string>();
            // Records the title of every alert that any Page raises through MessagingCenter.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => alerts.Add(a.Title));
            var api = RestService.BaseAddress;
            // Points the REST client at a loopback address where the test expects the connection
            // to fail.
            RestService.BaseAddress = "http://127.0.0.1:1/";
            try
            {
                // A fresh TechnologyPage that is never pushed is enough to trigger the category
                // load.
                var failed = new TechnologyPage().FindByName<StackLayout>("techCategoryListView");
                await Loaded(failed);
                Assert.Empty(((TechCategoryListViewModel)failed.BindingContext).Items);
                Assert.Equal(new[] { ApplicationResources.ALERTS_CONNECTION_ERROR }, alerts);
            }
            finally
            {
                // Restored in finally so later tests in the server collection reach the test
                // server again.
                RestService.BaseAddress = api;
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            }
        }

        [Fact]
        public async Task EducationAudiencesOpenTheirPlatformsAndSkus()
        {
            // The audience cards are collected once. Their page stays beneath each audience page,
            // so the cards remain valid.
            var audiences = Cards(await Tile(await Start(), ApplicationResources.PAGE_TAG_EDUCATION));
            var expected = new[]
            {
                (ApplicationResources.PAGE_TAG_PRIMARY_SCHOOL_EDUCATION, new[] { "Notebook C13 Convertible", "Desktop Mini M1" }),
                (ApplicationResources.PAGE_TAG_HIGH_SCHOOL_EDUCATION, new[] { "Notebook B15", "Notebook C13 Convertible", "Display D24" }),
                (ApplicationResources.PAGE_TAG_UNIVERSITY_EDUCATION, new[] { "Notebook A14", "Desktop Mini M1", "Display D27" }),
                (ApplicationResources.PAGE_TAG_TEACHERS, new[] { "Notebook A14", "Notebook B15" })
            };
            for (int i = 0; i < 4; i++)
            {
                // Each pass after the first pops the previous audience page so the cards are on
                // top again.
                if (i > 0)
                    await nav.PopAsync();
                Ui.Tap(audiences[i]);
                await Loaded(Top);
                Assert.Equal(expected[i].Item1, Top.Title);
                // Each audience page shows its platforms in a ProductsCardListView named
                // platformListView.
                Assert.Equal(expected[i].Item2, Names(Top.FindByName<ProductsCardListView>("platformListView").Platforms));
            }

            // A teachers' platform lists the teachers' SKUs only.
            Ui.Tap(Cards(Top)[0]);
            await Loaded(Top);
            Ui.Click(Top, ApplicationResources.COMMAND_OPEN_SKUS);
            await Loaded(Top);
            // Of the platform's three SKUs, only A14-8-256 is listed here.
            Assert.Equal("A14-8-256", Assert.Single(((SkuListViewModel)Top.BindingContext).Items).ProductNumber);
        }

        [Fact]
        public async Task PromotionsShowTheDaydealAndTheGarageSale()
        {
            var page = await Tile(await Start(), ApplicationResources.PAGE_TAG_PROMOTIONS_AND_GARAGE_SALE);
            var lists = Ui.Tree(page).OfType<PromotionListView>().ToList();
            // Each list loads on its own, so each Initializing task is awaited before its items
            // are read.
            foreach (var list in lists)
                await list.Initializing;
            IEnumerable<string> Skus(PromotionListView list) => ((PromotionViewModel)list.BindingContext).PromotedSkuItems.Select(s => s.ProductNumber);
            Assert.Equal(new[] { "A14-16-512", "T2-32-1T" }, Skus(lists[0]));
            Assert.Equal(new[] { "B15-8-512", "D24-FHD" }, Skus(lists[1]));
            // The daydeal list is shown first and the garage sale list is hidden.
            Assert.Equal(new[] { true, false }, lists.Select(l => l.IsVisible));

            // The garage sale button swaps which list is visible.
            Ui.Click(page, ApplicationResources.PAGE_TAG_GARAGE_SALE);
            Assert.Equal(new[] { false, true }, lists.Select(l => l.IsVisible));
            // Row 1 of the garage sale list is D24-FHD.
            lists[1].FindByName<ListView>("skuList").NotifyRowTapped(1, null);
            var details = Assert.IsType<MvvmApp.Misc.Views.SkuDetailsPage>(nav.Navigation.ModalStack.Single());
            await details.Initializing;
            Assert.Equal("D24-FHD", ((SkuSpecs)details.BindingContext).Specs[ApplicationResources.PRODUCT_NUMBER]);
        }

        [Fact]
        public async Task WithoutADaydealTheBadgeHidesAndPromotionsOpenOnTheGarageSale()
        {
            // Port 0 lets the OS choose a free port. Stopping the listener leaves an address where
            // nothing listens.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var closed = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            var api = Environment.GetEnvironmentVariable("QUALAFEN_API");
            // Set before Start so that the app started below uses the closed address.
            Environment.SetEnvironmentVariable("QUALAFEN_API", closed);
            try
            {
                var dashboard = await Start();
                var tile = Ui.Tree(dashboard).OfType<DashboardItem>().Single(t => t.LabelText == ApplicationResources.PAGE_TAG_PROMOTIONS_AND_GARAGE_SALE);
                Assert.False(tile.FindByName<Label>("badge").IsVisible);
                var page = await Tile(dashboard, ApplicationResources.PAGE_TAG_PROMOTIONS_AND_GARAGE_SALE);
                // With no daydeal, promotions open on the garage sale list.
                Assert.Equal(new[] { false, true }, Ui.Tree(page).OfType<PromotionListView>().Select(l => l.IsVisible));
            }
            finally
            {
                Environment.SetEnvironmentVariable("QUALAFEN_API", api);
                // RestService.BaseAddress is set back to the saved variable value as well.
                RestService.BaseAddress = api;
            }
        }

        [Fact]
        public void PlatformFilterSendsOnlyTheFiltersSet()
        {
            var query = new NameValueCollection();
            // An empty filter adds no query parameters.
            new PlatformFilter().ApplyToQueryParams(query);
            Assert.Empty(query);

            // Every filter that is set becomes one filter key, even an empty technology string,
            // and Newest is written as true in lower case. The query was still empty, so only
            // these four entries appear.
            new PlatformFilter { EducationFilter = EducationType.Secondary, FamilyFilter = PlatformFamily.Displays, Technology = "", Newest = true }.ApplyToQueryParams(query);
            Assert.Equal(new[] { "filter[education]=Secondary", "filter[family]=Displays", "filter[technology]=", "filter[newest]=true" },
                query.AllKeys.Select(k => k + "=" + query[k]));
        }

        [Fact]
        public void SkuRowWithoutPriceOrPlatform()
        {
            // No price: a dash, for the discounted price too; no platform id: no platform info even when asked for.
            var unpriced = new SkuListItemViewModel(new SkuListItem { Discount = 10 }) { ShowPlatformInfo = true };
            Assert.Equal(new[] { "CHF -", "10%", "CHF -" }, new[] { unpriced.Price, unpriced.Discount, unpriced.DiscountPrice });
            // ShowPlatformInfo reads false even though it was set, because no PlatformId was
            // given. With PlatformId 4 it reads true.
            Assert.False(unpriced.ShowPlatformInfo);
            Assert.True(new SkuListItemViewModel(new SkuListItem { PlatformId = 4 }) { ShowPlatformInfo = true }.ShowPlatformInfo);
        }

        [Fact]
        public void SkusSortCheapestFirstThenByProductNumber()
        {
            // Pairs B with 500, C with no price, A with 500 and D with 90.
            var skus = new[] { "B", "C", "A", "D" }.Zip(new double?[] { 500, null, 500, 90 }, (pn, price) => new SkuListItem { Pn = pn, StreetPrice = price }).ToList();
            skus.Sort();
            // The result is C, D, A, B: the missing price sorts first, then 90, then the two 500
            // prices ordered by product number.
            Assert.Equal(new[] { "C", "D", "A", "B" }, skus.Select(s => s.Pn));
        }

        [Fact]
        public async Task SkuDetailsShowASuccessorOnlyWhereThereIsOne()
        {
            var replaced = new MvvmApp.Catalog.SearchForproductsAndOtherItems.ViewModels.SkuDetailsViewModel(102);
            var latest = new MvvmApp.Catalog.SearchForproductsAndOtherItems.ViewModels.SkuDetailsViewModel(103);
            // Both view models load after construction, so the test polls until each has its data.
            await TestHost.Until(() => replaced.SkuListItemSuccessor != null && latest.SkuListItem != null);

            Assert.True(replaced.HasSuccessor);
            Assert.Equal("A14G2-16-512", replaced.SkuListItemSuccessor.ProductNumber);
            Assert.False(latest.HasSuccessor);
            Assert.Null(latest.SkuListItemSuccessor);
        }
    }
}
