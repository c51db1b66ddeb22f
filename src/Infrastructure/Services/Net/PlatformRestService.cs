/*
 * Reads platform data from the REST API under the platforms path: details, filtered lists, SKUs
 * and accessories. Each call builds a relative path and hands it to the inherited GetResultsAsync.
 * The filter overloads first turn a PlatformFilter into query parameters, and the overloads
 * without a filter supply a default one. Accessory results are converted into domain Sku objects.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using QualaFen.Portable.ApplicationLogic.Gateway;
using QualaFen.Portable.Domain.Cart;
using QualaFen.Portable.Infrastructure.Services.Entities.Accessories;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public class PlatformRestService : RestService, ICatalogGateway
    {
        private readonly string _uriExtension = "platforms";

        /// <summary>
        /// Returns true only when the details call gives back an object with a non-empty Name; a
        /// null response or a blank name counts as invalid.
        /// </summary>
        public async Task<bool> IsValidPlatform(int platformId)
        {
            var platform = await GetPlatformDetails(platformId);
            if (platform != null && !string.IsNullOrEmpty(platform.Name))
                return true;
            
            return false;
        }

        public async Task<PlatformDetails> GetPlatformDetails(int id)
        {
            // For id 12 the path is platforms/12.
            var uriEnd = _uriExtension + "/" + id;
            return await GetResultsAsync<PlatformDetails>(uriEnd);
        }

        public async Task<ResultList<PlatformListItem>> GetPlatformList(PlatformFamily platformFamily = PlatformFamily.All)
        {
            // Wraps the family in a filter so both overloads share one request path.
            return await GetPlatformList(new PlatformFilter { FamilyFilter = platformFamily });
        }

        public async Task<ResultList<PlatformListItem>> GetPlatformList(PlatformFilter filter)
        {
            var path = AddFilter(_uriExtension, filter);
            return await GetResultsAsync<ResultList<PlatformListItem>>(path);
        }

        private string AddFilter(string path, PlatformFilter filter)
        {
            // The filter writes its own parameters into this collection, so filter must not be
            // null; the resulting query string is then appended to path.
            var queryParams = new NameValueCollection();

            filter.ApplyToQueryParams(queryParams);
            path += ToQueryString(queryParams);

            return path;
        }

        public async Task<ResultList<SkuListItem>> GetSkusForPlatform(int platformId)
        {
            return await GetSkusForPlatform(platformId, new PlatformFilter());
        }

        public async Task<ResultList<SkuListItem>> GetSkusForPlatform(int platformId, PlatformFilter platformFilter)
        {
            // For platform 3 this gives platforms/3/skus before the filter's query is added.
            var uriEnd = _uriExtension + "/" + platformId + "/skus";
            var path = AddFilter(uriEnd, platformFilter);
            return await GetResultsAsync<ResultList<SkuListItem>>(path);
        }

        public async Task<List<Sku>> GetAccessoriesForPlatform(int platformId)
        {
            var uri = string.Format("platforms/{0}/accessories", platformId);
            var accessoriesCollection = await GetResultsAsync<AccessoriesCollection>(uri);

            // A null response yields an empty list instead of passing null on to the caller.
            if (accessoriesCollection == null)
                return new List<Sku>();

            var skus = new List<Sku>();

            foreach (var accessory in accessoriesCollection.Items)
            {
                // Category is kept as it is; Pn becomes
                // ProductNumber and StreetPrice becomes Price.
                var sku = new Sku
                {
                    Id = accessory.Id,
                    LongDescription = accessory.LongDescription,
                    ProductNumber = accessory.Pn,
                    Price = accessory.StreetPrice,
                    Category = accessory.Category,
                    Discount = accessory.Discount
                };

                skus.Add(sku);
            }


            return skus;
        }
    }
}
