using System.Linq;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Misc.Models;
using Xunit;

namespace QualaFen.Portable.Tests
{
    [Collection("server")]
    public class SearchTests
    {
        [Fact]
        public async Task TextSearchFindsPlatformsSkusAndAccessories()
        {
            var hits = await new SearchRestService().Search("a14");
            Assert.Equal(new[] { SearchResultType.Platform, SearchResultType.Sku, SearchResultType.Sku, SearchResultType.Sku }, hits.Select(h => h.Type));
            Assert.Equal("Notebook A14", hits[0].Title);

            var accessories = await new AccessoriesRestService().Search("bag");
            Assert.Equal(new[] { 201, 202 }, accessories.Select(h => h.RecordId));
            Assert.All(accessories, h => Assert.Equal(SearchResultType.Accessory, h.Type));
        }

        [Fact]
        public async Task FilterGroupsByFamilyAndSkusByFilters()
        {
            var service = new SearchFilterRestService();

            var families = await service.GetSearchFilters();
            Assert.Equal(new[] { "Desktops", "Displays", "Notebooks" }, families.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "Screen size", "Memory" }, families["Notebooks"].Select(g => g.Label));

            // Two filters go as repeated ids[] keys; a SKU must match both.
            var skus = await service.FilterSkus(new[] { 302, 312 });
            Assert.Equal(new[] { 102, 103 }, skus.Select(s => s.RecordId));
            Assert.All(skus, s => Assert.Equal(SearchResultType.Sku, s.Type));
        }
    }
}
