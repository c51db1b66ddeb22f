using System.Linq;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace QualaFen.Portable.Tests
{
    /// <summary>News, events, notifications, highlights, technology and promotions, loaded by the app's view models.</summary>
    [Collection("server")]
    public class ContentTests
    {
        public ContentTests()
        {
            TestHost.Init();
            new Application();
        }

        [Fact]
        public async Task NewsListAndDetails()
        {
            var list = new NewsListViewModel();
            await list.RefreshItems();
            Assert.Equal(new[] { "Notebook A14 is here", "Garage sale started" }, list.Items.Select(n => n.Title));

            var details = new NewsDetailsViewModel();
            await details.LoadNewsDetails(1);
            Assert.Equal("02.11.2026", details.PublishedAt);
            Assert.Equal("/platforms/1", details.DeepLink.LinkUri.AbsolutePath);
            Assert.Equal(new[] { "Light", "Secure" }, details.NewsSections.Select(s => s.Title));
        }

        [Fact]
        public async Task EventsListAndDetails()
        {
            var list = new EventListViewModel();
            await list.RefreshItems();
            Assert.Equal(new[] { "Partner day", "Display workshop" }, list.Items.Select(e => e.Title));

            var details = new EventDetailsViewModel();
            await details.LoadEventDetails(2);
            Assert.Equal("Training Room, Town B", details.EventLocation);
            Assert.Equal("Bring your notebook", Assert.Single(details.NewsSections).Title);
            Assert.Equal("/technology_categories/2/technologies/4", details.DeepLink.LinkUri.AbsolutePath);
        }

        [Fact]
        public async Task NotificationsAndHighlightsCarryDeepLinks()
        {
            var notifications = new NotificationListViewModel();
            await notifications.RefreshItems();
            Assert.Equal(new[] { "/news/1", "/events/1", null, "/stores/1" }, notifications.Items.Select(n => n.Link?.LinkUri.AbsolutePath));

            var highlights = new HighlightListViewModel();
            await highlights.RefreshItems();
            Assert.Equal(new[] { 3, 0 }, highlights.Items.Select(h => h.PlatformId));
            Assert.False(highlights.Items[0].DeepLink.IsExternal);
        }

        [Fact]
        public async Task TechnologyCategoriesTechnologiesAndTheirProducts()
        {
            var categories = new TechCategoryListViewModel();
            await categories.RefreshItems();
            Assert.Equal(new[] { "Security and power", "Display" }, categories.Items.Select(c => c.Item.Name));

            var technologies = new TechDetailsListViewModel(2, "Display") { OnLoadShowItem = 4 };
            await technologies.RefreshItems();
            Assert.Equal("Wide Color", technologies.CurrentItem.Name);
            technologies.PreviousItem();
            Assert.Equal("Low Blue Light", technologies.CurrentItem.Name);

            // The products of a technology: its name goes as the technology filter, space and all.
            var products = new PlatformListViewModel("Wide Color");
            await products.RefreshItems();
            Assert.Equal(3, products.Items.Count);
        }

        [Fact]
        public async Task DaydealAndGarageSale()
        {
            var daydeal = new PromotionViewModel();
            await daydeal.LoadCurrentPromotionAndPromotionSkusAsync();
            Assert.Equal("Daydeal", daydeal.PromotionName);
            Assert.Equal("31.12.2030", daydeal.PromotionValidUntil);
            Assert.Equal(2, daydeal.NumberOfPromotedSkuItems);

            var garageSale = new PromotionViewModel();
            await garageSale.LoadGarageSalesSkusAsync();
            Assert.Equal(2, garageSale.PromotedSkuItems.Count);
        }
    }
}
