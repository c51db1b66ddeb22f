/*
 * Data shapes for a cart sent to the server: a cart holds items, and each item pairs a SKU with a
 * quantity.
 */
using System.Collections.Generic;

namespace QualaFen.Portable.Infrastructure.Services.Entities.Cart
{
    public class Cart
    {
        public Cart()
        {
            // Starts with an empty list so items can be added right after construction.
            CartItems = new List<CartItem>();
        }

        public List<CartItem> CartItems { get; set; }
    }

    public class CartItem
    {
        public Sku Sku { get; set; }
        public int Amount { get; set; }
    }

    public class Sku
    {
        public int Id { get; set; }
        public string Pn { get; set; }
        public string PlatformName { get; set; }
        public string LongDescription { get; set; }
        public double StreetPrice { get; set; }
        public int? Discount { get; set; }
    }

}
