/*
 * Returns the cart contents as CartItemOutput objects. It reads every item through the read-only
 * repository and converts each one, keeping the order the repository returns.
 */
using QualaFen.Portable.ApplicationLogic.Repositories;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Shopping.GetCartContent
{
    public class GetCartContentUseCase : IGetCartContentUseCase
    {
        private readonly ICartItemReadOnlyRepository _cartItemReadOnlyRepository;

        public GetCartContentUseCase(ICartItemReadOnlyRepository cartItemReadOnlyRepository) {
            _cartItemReadOnlyRepository = cartItemReadOnlyRepository;
        }

        public async Task<IList<CartItemOutput>> Execute() {
            var cartItems = await _cartItemReadOnlyRepository.GetAllAsync();
            // Only null throws, so an empty cart returns an empty list. Each output copies Amount
            // and the computed Cost as they stand at this moment.
            if(cartItems == null) { throw new CartNotFoundException("The cart does not exist."); }
            var cartItemsContent = new List<CartItemOutput>();
            foreach(var cartItem in cartItems)
            {
                cartItemsContent.Add(new CartItemOutput(cartItem));
            }
            return cartItemsContent;
        }
    }
}
