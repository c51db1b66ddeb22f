/*
 * Lowers a cart item's amount by one. Execute fetches the item by id, decrements it, saves it
 * through the write-only repository and returns an output snapshot of the new state.
 */
using QualaFen.Portable.ApplicationLogic.Repositories;
using System;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Shopping.DecreaseAmountOfCartItem
{
public class DecreaseAmountOfCartItemByOneUseCase : IDecreaseAmountOfCartItemByOneUseCase
    {
        private readonly ICartItemReadOnlyRepository _cartItemReadOnlyRepository;
        private readonly ICartItemWriteOnlyRepository _cartItemWriteOnlyRepository;

        public DecreaseAmountOfCartItemByOneUseCase(ICartItemReadOnlyRepository cartItemReadOnlyRepository, ICartItemWriteOnlyRepository cartItemWriteOnlyRepository) {
            _cartItemReadOnlyRepository = cartItemReadOnlyRepository;
            _cartItemWriteOnlyRepository = cartItemWriteOnlyRepository;
        }

        public async Task<CartItemOutput> Execute(Guid cartItemId) {

            var cartItem = await _cartItemReadOnlyRepository.GetAsync(cartItemId);

            if (cartItem == null)
            {
                throw new CartItemNotFoundException($"The cart item {cartItemId} does not exist or is already removed.");
            }

            // The Amount setter rejects values below 1. For example, 3 becomes 2, but an item at 1
            // throws ArgumentOutOfRangeException here, keeps its amount of 1 and is not saved.
            cartItem.Amount -= 1;

            await _cartItemWriteOnlyRepository.UpdateAsync(cartItem);

            return new CartItemOutput(cartItem);
        }
    }
}
