/*
 * Reads the distributor list and maps it to domain objects, and posts a cart as an offer request
 * to each chosen distributor. On the read path, GetResultsAsync feeds AddNewDistributorTo and
 * CreateDistributor, which copy only ID and name into a fresh domain collection. On the send path,
 * ConvertToCartEntity first turns the cart outputs into one Cart entity. That same entity is then
 * posted to every distributor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.ApplicationLogic.Gateway;
using QualaFen.Portable.ApplicationLogic.UseCases;
using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess;
using QualaFen.Portable.Infrastructure.Services.Entities.Cart;
using QualaFen.Portable.MvvmApp.Misc.Models;
using Distributor = QualaFen.Portable.Infrastructure.Services.Entities.Distributor.Distributor;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public class DistributorRestService : RestService, IDistributorGateway
    {
        public async Task<QualaFen.Portable.Domain.Distributor.DistributorCollection> GetDistributorsAsync()
        {       
            QualaFen.Portable.Infrastructure.Services.Entities.Distributor.DistributorCollection distributorCollection = await GetResultsAsync<QualaFen.Portable.Infrastructure.Services.Entities.Distributor.DistributorCollection>("distributors");
            // A null service result ends the call with NoDistributorAccessableException, so an
            // unreadable list is reported as an exception rather than as an empty collection.
            if (distributorCollection == null)
            {
                throw new NoDistributorAccessableException();
            }
            QualaFen.Portable.Domain.Distributor.DistributorCollection result = new QualaFen.Portable.Domain.Distributor.DistributorCollection();
            distributorCollection.Items.ForEach(distributor =>
                AddNewDistributorTo(distributor, result));
            return result;
        }

        /// <summary>
        /// Returns the full service entities, unlike GetDistributorsAsync, which keeps only ID and
        /// name; null when the distributors cannot be read.
        /// </summary>
        public async Task<ResultList<Distributor>> GetDistributorsDetailsAsync()
        {
            return await GetResultsAsync<ResultList<Distributor>>("distributors");
        }

        public async Task SendToDistributorsAsync(DistributorCollectionOutput distributors, List<CartItemOutput> cartOutputList)
        {
            if (distributors == null)
            {
                throw new ArgumentNullException("distributors");
            }
            // An empty cart is rejected with the same ArgumentNullException as a null one, so no
            // offer request is ever sent without items.
            if (cartOutputList == null || cartOutputList.Count == 0)
            {
                throw new ArgumentNullException("cartOutputList");
            }

            Cart cartEntity = ConvertToCartEntity(cartOutputList);
            // Posts run one after another. If a POST throws, the loop stops, and the distributors
            // before it have received a request while those after it have not.
            foreach (var distributor in distributors.DistributorOutputs)
            {                
                await PostAsync($"distributors/{distributor.Id}/offer_requests", cartEntity);
            }
        }

        private static void AddNewDistributorTo(Distributor distributor, QualaFen.Portable.Domain.Distributor.DistributorCollection distributorCollection) {

            distributorCollection.Distributors.Add(CreateDistributor(distributor));
        }

        private static QualaFen.Portable.Domain.Distributor.Distributor CreateDistributor(Distributor distributor)
        {
            return new QualaFen.Portable.Domain.Distributor.Distributor(distributor.Id, distributor.Name);
        }

        private Cart ConvertToCartEntity(IList<CartItemOutput> cart)
        {
            Cart cartEntity = new Cart();
            foreach(var item in cart) 
            {
                // Only five SKU fields are copied, with ProductNumber sent as Pn and Price as
                // StreetPrice. Any other SKU data in the output is not sent.
                Sku sku = new Sku() {
                    Id = item.Sku.Id,
                    LongDescription = item.Sku.LongDescription,
                    PlatformName = item.Sku.PlatformName,
                    Pn = item.Sku.ProductNumber,
                    StreetPrice = item.Sku.Price
                };
                CartItem cartEntityItem = new CartItem() {
                    Amount = item.Amount,
                    Sku = sku
                };
                cartEntity.CartItems.Add(cartEntityItem);
            }

            return cartEntity;
        }

    }
}
