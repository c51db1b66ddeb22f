using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Entities.Search;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    /// <summary>
    /// Searches the whole catalogue (platforms, SKUs and accessories) by free text.
    /// </summary>
    public class SearchRestService : RestService, ISearchRestService
    {
        public async Task<List<SearchResultItem>> Search(string searchTerm)
        {
            SearchResultItemCollection items = await GetResultsAsync<SearchResultItemCollection>("search?q=" + Uri.EscapeDataString(searchTerm ?? ""));
            // A failed request (null) gives an empty list.
            return items?.Items ?? new List<SearchResultItem>();
        }
    }
}
