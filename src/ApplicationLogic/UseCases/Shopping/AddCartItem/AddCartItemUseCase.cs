/*
 * Adds one unit of a SKU to the cart. Execute reads the whole cart and looks for an item with the
 * same product number. It either stores a new item or raises the existing item's amount by one,
 * then fires CartItemAdded.
 */
using QualaFen.Portable.ApplicationLogic.Repositories;
using QualaFen.Portable.Domain.Cart;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Shopping.AddCartItem
{
    public class AddCartItemUseCase : IAddCartItemUseCase
    {
        private readonly ICartItemReadOnlyRepository _cartItemReadOnlyRepository;
        private readonly ICartItemWriteOnlyRepository _cartItemWriteOnlyRepository;

        public event EventHandler CartItemAdded;

        public AddCartItemUseCase(ICartItemReadOnlyRepository cartItemReadOnlyRepository, ICartItemWriteOnlyRepository cartItemWriteOnlyRepository) {
            _cartItemReadOnlyRepository = cartItemReadOnlyRepository;
            _cartItemWriteOnlyRepository = cartItemWriteOnlyRepository;
        }

        public async Task Execute(Sku sku) {

            var cartContent = await _cartItemReadOnlyRepository.GetAllAsync();

            if (cartContent == null)
            {
                throw new CartNotFoundException();
            }

            // Items match by ProductNumber alone. If several items share it, only the first one
            // found is updated.
            var existingCartItem = cartContent
                .FirstOrDefault(item => item.Sku.ProductNumber == sku.ProductNumber);

            if (existingCartItem == null)
            {
                // A new entry gets a fresh Guid and an amount of 1, which the CartItem setter
                // accepts.
                var cartItem = new CartItem(Guid.NewGuid(), sku, 1);

                await _cartItemWriteOnlyRepository.AddAsync(cartItem);
            }
            else
            {
                existingCartItem.Amount += 1;

                await _cartItemWriteOnlyRepository.UpdateAsync(existingCartItem);
            }

            // The event is raised only after the write finishes. A failing write throws first, so
            // subscribers are not notified.
            CartItemAdded?.Invoke(this, EventArgs.Empty);
        }
    }
}
