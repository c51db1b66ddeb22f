/*
 * Search filter REST contract: fetches filter groups keyed by string, and turns a sequence of
 * integer ids into a list of SearchResultItem.
 */
using QualaFen.Portable.MvvmApp.Misc.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public interface ISearchFilterRestService
    {
        Task<Dictionary<string, List<FilterGroup>>> GetSearchFilters();

        Task<List<SearchResultItem>> FilterSkus(IEnumerable<int> ids);
    }
}
