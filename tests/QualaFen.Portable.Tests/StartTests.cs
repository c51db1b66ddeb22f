using System;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.GetDistributor;
using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToDistributors;
using QualaFen.Portable.Infrastructure.AppPropertiesDataAccess.Repositories;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Catalog.Education.Views;
using QualaFen.Portable.MvvmApp.Catalog.NewestProducts.Views;
using QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.Views;
using QualaFen.Portable.MvvmApp.Core.Views;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.MvvmApp.Misc.Views.Components;
using QualaFen.Portable.MvvmApp.Shopping.ViewModel;
using QualaFen.Portable.MvvmApp.Shopping.Views;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xunit;
using SearchSkuDetails = QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.ViewModels.SkuDetailsViewModel;

namespace QualaFen.Portable.Tests
{
    /// <summary>The start on the host and every page the app pushes, opened on the started app.</summary>
    [Collection("server")]
    public class StartTests
    {
        [Fact]
        public async Task DashboardInThePageTemplateWithServerData()
        {
            var app = TestHost.StartApp();
            var dashboard = Assert.IsType<Dashboard>(((NavigationPage)app.MainPage).RootPage);
            await dashboard.Initializing;
            await dashboard.InitializingHighlights;

            // The page's content sits in the template's drawer, above the bottom bar.
            var drawer = Assert.IsType<RadSideDrawer>(Assert.Single(((IPageController)dashboard).InternalChildren));
            Assert.Contains(dashboard.Content, Ui.Tree(drawer).OfType<ContentPresenter>().Select(p => p.Content));
            Assert.Single(Ui.Tree(drawer).OfType<BottomNavigationBar>());

            var slides = dashboard.FindByName<HighlightBarSlide>("highlights").FindByName<RadSlideView>("slideView");
            Assert.Equal(new[] { "Notebook C13 Convertible", "Daydeal" }, slides.ItemsSource.Cast<HighlightViewModel>().Select(h => h.Title));

            var tiles = Ui.Tree(dashboard).OfType<DashboardItem>().ToList();
            Assert.Equal(6, tiles.Count);
            var badge = tiles.Single(t => t.LabelText == ApplicationResources.PAGE_TAG_PROMOTIONS_AND_GARAGE_SALE).FindByName<Label>("badge");
            Assert.True(badge.IsVisible);
            Assert.Equal("2", badge.Text);
            Assert.All(tiles.Where(t => t.FindByName<Label>("badge") != badge), t => Assert.False(t.FindByName<Label>("badge").IsVisible));

            // The burger item opens the drawer that Dashboard finds by name in its template.
            ((IMenuItemController)dashboard.ToolbarItems.Single()).Activate();
            Assert.True(drawer.IsOpen);
            Assert.True(drawer.AreGesturesEnabled);
            dashboard.CloseBurgerMenu();
            Assert.False(drawer.IsOpen);
            Assert.False(drawer.AreGesturesEnabled);
        }

        [Fact]
        public async Task BackOnTheDashboardItsHighlightsLoadAgain()
        {
            var app = TestHost.StartApp();
            var dashboard = (Dashboard)((NavigationPage)app.MainPage).RootPage;
            var first = dashboard.InitializingHighlights;
            await first;

            Ui.Tap((View)Ui.Tree(dashboard).OfType<DashboardItem>().Single(t => t.LabelText == ApplicationResources.PAGE_TAG_HP_SOLUTIONS).Content);
            await TestHost.Until(() => app.MainPage.Navigation.NavigationStack.Count == 2);
            Assert.Same(first, dashboard.InitializingHighlights);
            await app.MainPage.Navigation.PopAsync();

            Assert.NotSame(first, dashboard.InitializingHighlights);
            await dashboard.InitializingHighlights;
        }

        // Each page as its callers build it (grep "new XxxPage(").
        static readonly Dictionary<string, Func<Page>> Pages = new Dictionary<string, Func<Page>>
        {
            ["CartPage"] = () => new CartPage(App.CartViewModel),
            ["LoginPage"] = () => new LoginPage(),
            ["DistributorsListPage"] = () => new DistributorsListPage { Title = ApplicationResources.NAV_DISTRIBUTORS },
            ["HelpPage"] = () => new HelpPage { Title = ApplicationResources.NAV_HELP },
            ["SettingsPage"] = () => new SettingsPage { Title = ApplicationResources.NAV_SETTINGS },
            ["AccessoriesWizardPage"] = () => new AccessoriesWizardPage(),
            ["PlatformWizard"] = () => new PlatformWizard(startWithFirstQuestion: true),
            ["HpSolutionsPage"] = () => new HpSolutionsPage(),
            ["NewestProductsPage"] = () => new NewestProductsPage(),
            ["PromotionPage"] = () => new PromotionPage(),
            ["TechnologyPage"] = () => new TechnologyPage(),
            ["EducationPage"] = () => new EducationPage(),
            ["NewsPage"] = () => new NewsPage(),
            ["SearchPage"] = () => new SearchPage(),
            ["SkuFilterPage"] = () => new SkuFilterPage(),
            ["SendFilesPopupPage"] = () => new SendFilesPopupPage(),
            ["EducationProductsPage"] = () => new EducationProductsPage(EducationType.Primary),
            ["SkuDetailsPage"] = () => new MvvmApp.Misc.Views.SkuDetailsPage(new SkuDetailsViewModel(102)),
            ["Search SkuDetailsPage"] = () => new MvvmApp.Catalog.SearchForproductsAndOtherItems.Views.SkuDetailsPage(new SearchSkuDetails(102) { PageTitle = "A14-16-512" }),
            ["AccessoryDetailsPage"] = () => new AccessoryDetailsPage(new AccessoryDetailsViewModel(203)),
            ["PlatformDetailsPage"] = () => new PlatformDetailsPage(new PlatformDetailsViewModel(1, "Notebook A14")),
            ["NewsDetailsPage"] = () => new NewsDetailsPage(1),
            ["EventDetailsPage"] = () => new EventDetailsPage(1),
            ["PlatformListPage"] = () => new PlatformListPage(new PlatformListViewModel()),
            ["TechnologyDetailsPage"] = () => new TechnologyDetailsPage(new TechDetailsListViewModel(2, "Display")),
            ["SkuListPage"] = () => new SkuListPage(new SkuListViewModel(1, "Notebook A14")),
            ["AccessoryCategoriesPage"] = () => new AccessoryCategoriesPage(new CategoriesViewModel(1, "Notebook A14")),
            ["AccessoryListPage"] = () =>
            {
                var categories = new CategoriesViewModel(1, "Notebook A14");
                categories.RefreshItems().Wait();
                return new AccessoryListPage(new AccessoryListViewModel(categories.PlatformName, categories.Items[0].Accessories));
            },
            ["FilterResultsPage"] = () => new FilterResultsPage(new[] { new Filter { Id = 302, Label = "14\"" } }, "Notebooks"),
            ["QuestionDetailsPopup"] = () => new QuestionDetailsPopup("Where will it be used?", new UriImageSource(), new HtmlWebViewSource { Html = "<html><body>At home</body></html>" }),
            ["ImageDetailPage"] = () => new ImageDetailPage(new CachedImage { Source = "Media.png" }),
            ["SendCartToDistributorPopupPage"] = () =>
            {
                var repository = new CartItemRepository(new Context());
                var distributors = new DistributorRestService();
                return new SendCartToDistributorPopupPage(new SendCartToDistributorViewModel(new GetDistributorsUseCase(distributors),
                    App.EmptyCartUseCase, new SendCartToDistributorsUseCase(repository, distributors)));
            },
            ["AlertPopupPage"] = () => new AlertPopupPage(ApplicationResources.SEND_CART_TO_ME_HEADER, ApplicationResources.SEND_CART_TO_ME_BODY),
        };

        public static IEnumerable<object[]> PageNames => Pages.Keys.Select(k => new object[] { k });

        [Theory]
        [MemberData(nameof(PageNames))]
        public async Task PageOpensOnTheStartedApp(string name)
        {
            var work = new AppWork();
            var app = TestHost.StartApp();
            var dashboard = (Dashboard)((NavigationPage)app.MainPage).RootPage;
            await dashboard.Initializing;
            await dashboard.InitializingHighlights;

            Page page = null;
            await work.Run(() =>
            {
                page = Pages[name]();
                var push = app.MainPage.Navigation.PushAsync(page);
                ((IPageController)page).SendAppearing();
                return push;
            });
            Assert.Same(page, app.MainPage.Navigation.NavigationStack.Last());

            // The platform draws each list's rows from its item template.
            await work.Run(() =>
            {
                foreach (var list in Ui.Tree(page).OfType<ListView>().ToList())
                    Assert.All(list.TemplatedItems, Assert.NotNull);
                return Task.CompletedTask;
            });
        }

        /// <summary>Runs app code and waits until the work it starts has ended: async void methods, continuations, HTTP requests.</summary>
        sealed class AppWork : SynchronizationContext
        {
            static int requests;
            static readonly MeterListener Http = new MeterListener
            {
                InstrumentPublished = (i, l) => { if (i.Name == "http.client.active_requests") l.EnableMeasurementEvents(i); }
            };

            int pending;
            Exception error;

            static AppWork()
            {
                Http.SetMeasurementEventCallback<long>((i, delta, tags, state) =>
                {
                    // A request begun before the listener ends uncounted.
                    if (Interlocked.Add(ref requests, (int)delta) < 0)
                        Interlocked.Exchange(ref requests, 0);
                });
                Http.Start();
            }

            public override void OperationStarted() => Interlocked.Increment(ref pending);

            public override void OperationCompleted() => Interlocked.Decrement(ref pending);

            public override void Post(SendOrPostCallback d, object state)
            {
                OperationStarted();
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    Within(() => d(state));
                    OperationCompleted();
                });
            }

            void Within(Action action)
            {
                var old = Current;
                SetSynchronizationContext(this);
                try { action(); }
                catch (Exception e) { error = error ?? e; }
                finally { SetSynchronizationContext(old); }
            }

            public async Task Run(Func<Task> action)
            {
                Task task = null;
                Within(() => task = action());
                if (task != null)
                    await task.ConfigureAwait(false);
                // Quiet twice in a row: a finished request has handed on its continuation.
                for (var quiet = 0; quiet < 2; quiet = Volatile.Read(ref pending) + Volatile.Read(ref requests) == 0 ? quiet + 1 : 0)
                    await Task.Delay(10).ConfigureAwait(false);
                if (error != null)
                    ExceptionDispatchInfo.Throw(error);
            }
        }
    }
}
