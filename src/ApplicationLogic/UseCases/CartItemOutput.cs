using QualaFen.Portable.Domain.Cart;
using System;

namespace QualaFen.Portable.ApplicationLogic.UseCases
{
    /// <summary>
    /// Represents output data of a cart item.
    /// </summary>
    public class CartItemOutput
    {
        /// <summary>
        /// Creates new Cart item output from a cart item.
        /// </summary>
        /// <param name="cartItem">Cart item.</param>
        public CartItemOutput(CartItem cartItem) {
            // Values are copied at creation, so later changes to the amount leave this output
            // unchanged, while Sku stays a shared reference.
            CartItemId = cartItem.Id;
            CurrentCost = cartItem.Cost;
            Amount = cartItem.Amount;
            Sku = cartItem.Sku;
        }
        
        /// <summary>
        /// Gets unique identification number of item.
        /// </summary>
        public Guid CartItemId { get; }

        /// <summary>
        /// Gets current total cost of item.
        /// </summary>
        public double CurrentCost { get; }

        /// <summary>
        /// Gets amount of product ordered.
        /// </summary>
        public int Amount { get; }

        /// <summary>
        /// Gets the description of item.
        /// </summary>
        public Sku Sku { get; }
    }
}
