/*
 * Data shapes for accessory results: each accessory carries its price, an optional discount and
 * the platforms it fits.
 */
using System.Collections.Generic;

namespace QualaFen.Portable.Infrastructure.Services.Entities.Accessories
{
    public class Accessory
    {
        public int Id { get; set; }
        public string Pn { get; set; }
        public string Category { get; set; }
        public string LongDescription { get; set; }
        public double StreetPrice { get; set; }
        /// <summary>
        /// Nullable, so an accessory can have no discount value at all.
        /// </summary>
        public int? Discount { get; set; }
        public IList<CompatiblePlatform> CompatiblePlatforms { get; set; }
    }

    public class CompatiblePlatform
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
