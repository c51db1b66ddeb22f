/*
 * Sends a cart to the server: the application-layer cart items are copied into the Entities.Cart
 * shapes and posted to cart/send_to_me through the inherited PostAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.ApplicationLogic.Gateway;
using QualaFen.Portable.ApplicationLogic.UseCases;
using QualaFen.Portable.Infrastructure.Services.Entities.Cart;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public class SendCartRestService : RestService, ICartGateway
    {
        public async Task SendToMeAsync(IList<CartItemOutput> cart)
        {
            var cartEntity = ConvertToCartEntity(cart);
            await PostAsync("cart/send_to_me", cartEntity);
        }

        private Entities.Cart.Cart ConvertToCartEntity(IList<CartItemOutput> cart)
        {
            var cartEntity = new Entities.Cart.Cart();

            // Items keep their input order; an empty cart yields an entity with no items, and a
            // null cart throws here.
            foreach (var cartItemOutput in cart)
            {
                // ProductNumber is renamed Pn and Price becomes StreetPrice to match the entity's
                // property names.
                var sku = new Entities.Cart.Sku
                {
                    Id = cartItemOutput.Sku.Id,
                    LongDescription = cartItemOutput.Sku.LongDescription,
                    PlatformName = cartItemOutput.Sku.PlatformName,
                    Pn = cartItemOutput.Sku.ProductNumber,
                    StreetPrice = cartItemOutput.Sku.Price
                };

                var cartItem = new CartItem
                {
                    Amount = cartItemOutput.Amount,
                    Sku = sku
                };

                cartEntity.CartItems.Add(cartItem);
            }

            return cartEntity;
        }
    }
}
