/*
 * Starts the app through TestHost against the shared server fixture and checks the Dashboard it
 * opens on. The first test checks that the Dashboard sits inside the page template's side drawer
 * above a bottom bar, and that it shows the server's highlights, tiles and one badge. The second
 * test checks that the Dashboard loads its highlights again when a pushed page is popped. Both
 * tests wait on the Dashboard's loading tasks before reading the UI.
 */
using System.Linq;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.MvvmApp.Misc.Views.Components;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xunit;

namespace QualaFen.Portable.Tests
{
    /// <summary>The start on the host: the Dashboard with server data, again when it comes back on top.</summary>
    [Collection("server")]
    public class StartTests
    {
        [Fact]
        public async Task DashboardInThePageTemplateWithServerData()
        {
            var app = TestHost.StartApp();
            var dashboard = Assert.IsType<Dashboard>(((NavigationPage)app.MainPage).RootPage);
            // Both loads must finish first, or the slides and badges would still be empty.
            await dashboard.Initializing;
            await dashboard.InitializingHighlights;

            // The page's content sits in the template's drawer, above the bottom bar.
            var drawer = Assert.IsType<RadSideDrawer>(Assert.Single(((IPageController)dashboard).InternalChildren));
            // The page's own Content must be some ContentPresenter's content inside the drawer's
            // tree.
            Assert.Contains(dashboard.Content, Ui.Tree(drawer).OfType<ContentPresenter>().Select(p => p.Content));
            Assert.Single(Ui.Tree(drawer).OfType<BottomNavigationBar>());

            var slides = dashboard.FindByName<HighlightBarSlide>("highlights").FindByName<RadSlideView>("slideView");
            Assert.Equal(new[] { "Notebook C13 Convertible", "Daydeal" }, slides.ItemsSource.Cast<HighlightViewModel>().Select(h => h.Title));

            var tiles = Ui.Tree(dashboard).OfType<DashboardItem>().ToList();
            Assert.Equal(6, tiles.Count);
            // With the server's data, only this tile's badge shows, with the count "2".
            var badge = tiles.Single(t => t.LabelText == ApplicationResources.PAGE_TAG_PROMOTIONS_AND_GARAGE_SALE).FindByName<Label>("badge");
            Assert.True(badge.IsVisible);
            Assert.Equal("2", badge.Text);
            // Badges are compared by reference, so every other tile's badge must be hidden.
            Assert.All(tiles.Where(t => t.FindByName<Label>("badge") != badge), t => Assert.False(t.FindByName<Label>("badge").IsVisible));
        }

        [Fact]
        public async Task BackOnTheDashboardItsHighlightsLoadAgain()
        {
            var app = TestHost.StartApp();
            var dashboard = (Dashboard)((NavigationPage)app.MainPage).RootPage;
            // The first load task is kept so a reference check can tell whether a new load
            // started.
            var first = dashboard.InitializingHighlights;
            await first;

            Ui.Tap((View)Ui.Tree(dashboard).OfType<DashboardItem>().Single(t => t.LabelText == ApplicationResources.PAGE_TAG_HP_SOLUTIONS).Content);
            // Navigation finishes asynchronously, so the test waits until the stack holds two
            // pages.
            await TestHost.Until(() => app.MainPage.Navigation.NavigationStack.Count == 2);
            // While another page covers the Dashboard, its highlights must not load again.
            Assert.Same(first, dashboard.InitializingHighlights);
            await app.MainPage.Navigation.PopAsync();

            // Returning to the Dashboard starts a new load task, and the test awaits it before
            // ending.
            Assert.NotSame(first, dashboard.InitializingHighlights);
            await dashboard.InitializingHighlights;
        }
    }
}
