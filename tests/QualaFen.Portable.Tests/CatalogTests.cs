using System.Linq;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;
using Xunit;

namespace QualaFen.Portable.Tests
{
    [Collection("server")]
    public class CatalogTests
    {
        readonly PlatformRestService platforms = new PlatformRestService();

        [Fact]
        public async Task PlatformListFollowsTheFilter()
        {
            // No filter sends no query string and gets every platform.
            Assert.Equal(7, (await platforms.GetPlatformList()).Items.Count);

            var newestNotebooks = await platforms.GetPlatformList(new PlatformFilter { FamilyFilter = PlatformFamily.Notebooks, Newest = true });
            Assert.Equal(new[] { "Notebook A14", "Notebook C13 Convertible" }, newestNotebooks.Items.Select(p => p.Name));

            var primarySchool = await platforms.GetPlatformList(new PlatformFilter { EducationFilter = EducationType.Primary });
            Assert.Equal(new[] { 3, 5 }, primarySchool.Items.Select(p => p.Id));
        }

        [Fact]
        public async Task PlatformDetailsSkusAndAccessories()
        {
            var details = await platforms.GetPlatformDetails(1);
            Assert.Equal("Notebook A14", details.Name);
            Assert.Equal(new[] { "image", "video" }, details.MediaFiles.Select(m => m.ContentType));
            Assert.Null(await platforms.GetPlatformDetails(99));

            var skus = await platforms.GetSkusForPlatform(1);
            Assert.Equal(new[] { "A14-8-256", "A14-16-512", "A14G2-16-512" }, skus.Items.Select(s => s.Pn));
            var students = await platforms.GetSkusForPlatform(1, new PlatformFilter { EducationFilter = EducationType.University });
            Assert.Equal(101, Assert.Single(students.Items).Id);

            var accessories = await platforms.GetAccessoriesForPlatform(1);
            Assert.Equal(new[] { "Bags", "Docks", "Mice and keyboards" }, accessories.Select(a => a.AmbiguousAssociationField));
            Assert.Equal(39, accessories[0].Price);
        }

        [Fact]
        public async Task SkuAndAccessoryDetails()
        {
            var sku = await new SkuRestService().GetSkuAsync(102);
            Assert.Equal("Notebook A14", sku.PlatformName);
            Assert.Equal(1199, sku.StreetPrice);
            Assert.Equal(10, sku.Discount);
            Assert.Equal(103, sku.Successor);
            Assert.Equal("2030-12-31", sku.PromotionValidUntil);
            Assert.Equal("16 GB", sku.Specs["Memory"]);

            var accessory = await new AccessoriesRestService().GetAccessoryAsync(203);
            Assert.Equal("Docks", accessory.Category);
            Assert.Equal(new[] { 1, 2, 3 }, accessory.CompatiblePlatforms.Select(p => p.Id));
        }
    }
}
