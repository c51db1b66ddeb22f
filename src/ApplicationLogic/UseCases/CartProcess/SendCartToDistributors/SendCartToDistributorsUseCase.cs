/*
 * Sends the whole cart to a set of distributors chosen by the caller. ExecuteAsync first checks
 * the collection. It then loads every cart item through the read-only repository and converts each
 * item to a CartItemOutput. It also converts the distributors to output objects, then hands both
 * to the distributor gateway in a single call.
 */
using QualaFen.Portable.ApplicationLogic.Gateway;
using QualaFen.Portable.ApplicationLogic.Repositories;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToDistributors
{
    public class SendCartToDistributorsUseCase : ISendCartToDistributorsUseCase
    {
        private readonly ICartItemReadOnlyRepository _cartItemReadOnlyRepository;
        private readonly IDistributorGateway _distributorGateway;

        public SendCartToDistributorsUseCase(ICartItemReadOnlyRepository cartItemReadOnlyRepository, IDistributorGateway distributorGateway) {
            _cartItemReadOnlyRepository = cartItemReadOnlyRepository;
            _distributorGateway = distributorGateway;
        }

        public async Task ExecuteAsync(Domain.Distributor.DistributorCollection distributorCollection) {

            // This check comes before any repository call, so a null collection never triggers a
            // cart read.
            if (distributorCollection == null) {
                throw new ArgumentNullException(nameof(distributorCollection));
            }

            var cartItems = await _cartItemReadOnlyRepository.GetAllAsync();

            // Null means there is no cart. An empty list is still sent, so the distributors
            // receive an empty item list.
            if (cartItems == null) {
                throw new CartNotFoundException();
            }

            var cartItemOutputList = new List<CartItemOutput>();

            foreach (var cartItem in cartItems) {
                var cartItemOutput = new CartItemOutput(cartItem);
                cartItemOutputList.Add(cartItemOutput);
            }

            // The conversion happens only after the cart is read. A null Distributors list inside
            // the collection therefore fails at this step, not earlier.
            var distributors = new DistributorCollectionOutput(distributorCollection);

            // As when sending to oneself, gateway failures are not caught here and reach the
            // caller.
            await _distributorGateway.SendToDistributorsAsync(distributors, cartItemOutputList);
        }
    }
}
