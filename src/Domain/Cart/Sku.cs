/*
 * Plain mutable product description used by cart items and catalog lookups. It performs no checks
 * on any value, and Discount is optional and may be null.
 */
namespace QualaFen.Portable.Domain.Cart
{
    public class Sku
    {
        public string Category { get; set; }
        
        public int? Discount { get; set; }
        
        public int Id { get; set; }
        
        public string LongDescription { get; set; }
        
        public int PlatformId { get; set; }
        
        public string PlatformName { get; set; }
        
        public double Price { get; set; }
        
        public string ProductNumber { get; set; }
    }
}
