using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Entities.Search;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    /// <summary>
    /// Reads the SKU filter groups of each family and the SKUs that match chosen filters.
    /// </summary>
    public class SearchFilterRestService : RestService, ISearchFilterRestService
    {
        private readonly string uriExtension = "filters";

        public async Task<Dictionary<string, List<FilterGroup>>> GetSearchFilters()
        {
            return await GetResultsAsync<Dictionary<string, List<FilterGroup>>>(uriExtension);
        }

        /// <summary>
        /// The ids are filter ids; they go as repeated ids[] parameters, e.g. filters/skus?ids[]=3&amp;ids[]=7.
        /// </summary>
        public async Task<List<SearchResultItem>> FilterSkus(IEnumerable<int> ids)
        {
            var uri = uriExtension + "/skus" + ToQueryString(ConvertIntListToNameValueCollection(ids.ToList(), "ids[]"));
            SearchResultItemCollection items = await GetResultsAsync<SearchResultItemCollection>(uri);
            return items?.Items;
        }
    }
}
