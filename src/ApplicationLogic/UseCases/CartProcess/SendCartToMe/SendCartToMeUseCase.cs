/*
 * Sends the current cart to the user. ExecuteAsync reads all cart items and converts each one into
 * a CartItemOutput carrying its id, cost, amount and SKU. It then passes the whole list to the
 * cart gateway.
 */
using QualaFen.Portable.ApplicationLogic.Gateway;
using QualaFen.Portable.ApplicationLogic.Repositories;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToMe
{
    public class SendCartToMeUseCase : ISendCartToMeUseCase
    {
        private readonly ICartItemReadOnlyRepository _repository;
        private readonly ICartGateway _sendCartToMeGateWay;

        public SendCartToMeUseCase(ICartItemReadOnlyRepository repository, ICartGateway sendCartToMeGateWay)
        {
            _repository = repository;
            _sendCartToMeGateWay = sendCartToMeGateWay;
        }

        /// <summary>
        /// A missing cart throws, and so does a failed send, so callers can keep the cart.
        /// </summary>
        public async Task ExecuteAsync()
        {
            var cartItems = await _repository.GetAllAsync();

            // Only null is treated as a missing cart. An empty list goes on to the gateway as an
            // empty send.
            if (cartItems == null)
            {
                throw new CartNotFoundException("The cart does not exist.");
            }

            var cartItemOutputList = new List<CartItemOutput>();

            // Cost and Amount are copied at conversion time, while Sku stays the same object
            // reference as in the stored item.
            foreach (var cartItem in cartItems)
            {
                var cartItemOutput = new CartItemOutput(cartItem);
                cartItemOutputList.Add(cartItemOutput);
            }

            await _sendCartToMeGateWay.SendToMeAsync(cartItemOutputList);
        }
    }
}
