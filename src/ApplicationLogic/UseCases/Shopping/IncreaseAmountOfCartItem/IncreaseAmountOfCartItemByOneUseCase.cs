/*
 * Raises a cart item's amount by one. Execute fetches the item by id, increments it, persists it
 * and returns an output snapshot with the new amount and cost.
 */
using QualaFen.Portable.ApplicationLogic.Repositories;
using System;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Shopping.IncreaseAmountOfCartItem
{
    public class IncreaseAmountOfCartItemByOneUseCase : IIncreaseAmountOfCartItemByOneUseCase
    {
        private readonly ICartItemReadOnlyRepository _cartItemReadOnlyRepository;
        private readonly ICartItemWriteOnlyRepository _cartItemWriteOnlyRepository;

        public IncreaseAmountOfCartItemByOneUseCase(ICartItemReadOnlyRepository cartItemReadOnlyRepository, ICartItemWriteOnlyRepository cartItemWriteOnlyRepository) {
            _cartItemReadOnlyRepository = cartItemReadOnlyRepository;
            _cartItemWriteOnlyRepository = cartItemWriteOnlyRepository;
        }

        public async Task<CartItemOutput> Execute(Guid cartItemId) {

            var cartItem = await _cartItemReadOnlyRepository.GetAsync(cartItemId);

            if (cartItem == null)
            {
                throw new CartItemNotFoundException($"The cart item {cartItemId} does not exist or is already removed.");
            }

            // An increment cannot drop below 1, so the setter check always passes. For example,
            // amount 2 at price 5 becomes 3, so the returned Cost is 15.
            cartItem.Amount += 1;

            // The save is awaited before the output is built, so a failed save throws instead of
            // returning a result.
            await _cartItemWriteOnlyRepository.UpdateAsync(cartItem);

            return new CartItemOutput(cartItem);
        }
    }
}
