/*
 * Search REST contract: a search term string goes in, and a list of SearchResultItem comes back
 * asynchronously.
 */
using QualaFen.Portable.MvvmApp.Misc.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public interface ISearchRestService
    {
        Task<List<SearchResultItem>> Search(string searchTerm);
    }
}
