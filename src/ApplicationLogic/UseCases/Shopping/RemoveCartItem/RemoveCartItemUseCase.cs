/*
 * Deletes one cart item. Execute looks the item up by id and throws when it is absent. Otherwise
 * it removes the fetched entity through the write-only repository and returns that entity's id.
 */
using QualaFen.Portable.ApplicationLogic.Repositories;
using System;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Shopping.RemoveCartItem
{
    public class RemoveCartItemUseCase : IRemoveCartItemUseCase
    {
        private readonly ICartItemReadOnlyRepository _cartItemReadOnlyRepository;
        private readonly ICartItemWriteOnlyRepository _cartItemWriteOnlyRepository;

        /// <summary>
        /// Unlike the other cart use cases here, this constructor takes the write repository first.
        /// </summary>
        public RemoveCartItemUseCase(ICartItemWriteOnlyRepository cartItemWriteOnlyRepository, ICartItemReadOnlyRepository cartItemReadOnlyRepository) {
            _cartItemWriteOnlyRepository = cartItemWriteOnlyRepository;
            _cartItemReadOnlyRepository = cartItemReadOnlyRepository;
        }

        public async Task<Guid> Execute(Guid cartItemId) {
            var cartItem = await _cartItemReadOnlyRepository.GetAsync(cartItemId); 
            if(cartItem == null) {
                throw new CartItemNotFoundException($"The cart item {cartItemId} does not exist or is already removed."); 
            }
            await _cartItemWriteOnlyRepository.RemoveAsync(cartItem);
            // The returned id comes from the fetched entity and is read after RemoveAsync has
            // completed.
            return cartItem.Id;
        }
    }
}
