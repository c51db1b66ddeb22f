/*
 * Fetches promotion data: the current day deal from the daydeals path, and SKU lists filtered by
 * the Daydeal or Garage Sale promotion.
 */
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.Models;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.Services.Net
{
    public class PromotionRestService : RestService
    {
        private readonly string uriExtension = "daydeals";        

        public async Task<PromotionItem> GetCurrentDaydeal()
        {
            ResultList<PromotionItem> items = await GetResultsAsync<ResultList<PromotionItem>>(uriExtension);
            // With a null or empty result, a default PromotionItem is returned rather than null.
            // When several deals come back, only the first is used.
            if (items != null && items.Count > 0)
            {
                return items.Items[0];
            }
            return new PromotionItem();
        }

        public async Task<ResultList<SkuListItem>> GetDaydealSkuList(string promotionName)
        {
            return await GetResultsAsync<ResultList<SkuListItem>>("/skus?filter[promotion]=Daydeal");
        }

        public async Task<ResultList<SkuListItem>> GetGarageSaleSkuList()
        {
            // The plus sign encodes the space in the promotion value Garage Sale.
            return await GetResultsAsync<ResultList<SkuListItem>>("/skus?filter[promotion]=Garage+Sale");
        }
    }
}
