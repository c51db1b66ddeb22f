/*
 * Looks up accessories over REST: a single accessory by numeric ID, or the search hits for a term.
 * Both requests go through the inherited GetResultsAsync, with paths under accessories.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using QualaFen.Portable.Infrastructure.Services.Entities.Accessories;
using QualaFen.Portable.Infrastructure.Services.Entities.Search;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public class AccessoriesRestService: RestService, ISearchRestService
    {
        public async Task<Accessory> GetAccessoryAsync(int id)
        {
            return await GetResultsAsync<Accessory>($"accessories/{id}");     
        }

        public async Task<List<SearchResultItem>> Search(string searchTerm)
        {            
            // The term is percent-encoded so that spaces and characters such as & survive in the
            // query string, and a null term is sent as an empty q.
            SearchResultItemCollection items = await GetResultsAsync<SearchResultItemCollection>("accessories/search?q=" + Uri.EscapeDataString(searchTerm ?? ""));
            // A failed request (null) gives an empty list.
            return items?.Items ?? new List<SearchResultItem>();
        }
    }
}
