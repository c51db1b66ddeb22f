/*
 * Fetches the highlight list through the inherited GetResultsAsync, using the path kept in the
 * readonly uriExtension field.
 */
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.Highlights;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public class HighlightRestService : RestService
    {
        private readonly string uriExtension = "highlights";
        public async Task<ResultList<HighlightItem>> GetHighlightsAsync()
        {
            return await GetResultsAsync<ResultList<HighlightItem>>(uriExtension);
        }
    }
}
