/*
 * Data-access shapes for a cart entry and its SKU, separate from the domain types. This CartItem
 * has no id and does not check its amount.
 */
namespace QualaFen.Portable.Infrastructure.AppPropertiesDataAccess.Entities.Shopping
{
    public class CartItem
    {
        public int Amount { get; set; }
        
        public Sku Sku { get; set; }
    }

    public class Sku
    {
        public Sku(int id, string longDescription, double price, string productNumber, int platformId, string platformName, int? discount)
        {
            Id = id;
            LongDescription = longDescription;
            Price = price;
            ProductNumber = productNumber;
            PlatformId = platformId;
            PlatformName = platformName;
            Discount = discount;
        }

        public int Id { get; set; }

        public string LongDescription { get; set; }

        /// <summary>
        /// Price has no setter, so the constructor fixes it. The other Sku properties can still be
        /// changed later.
        /// </summary>
        public double Price { get; }

        public string ProductNumber { get; set; }

        public string PlatformName { get; set; }

        public int PlatformId { get; set; }

        public int? Discount { get; set; }
    }
}
