/*
 * Fetches one SKU's details by id from the skus path; for id 42 the request path is skus/42.
 */
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public class SkuRestService : RestService, ISkuRestService
    {
        public async Task<SkuDetail> GetSkuAsync(int Id)
        {
            return await GetResultsAsync<SkuDetail>($"skus/{Id}");
        }
    }
}
