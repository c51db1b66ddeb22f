using System;
using Newtonsoft.Json;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    /// <summary>
    /// JSON shape of a SKU in a list.
    /// </summary>
    public class SkuListItem : IComparable<SkuListItem>
    {
        public int Id { get; set; }
        public string Pn { get; set; }

        [JsonProperty(PropertyName = "platform_id")]
        public int? PlatformId { get; set; }

        [JsonProperty(PropertyName = "platform_name")]
        public string PlatformName { get; set; }

        [JsonProperty(PropertyName = "long_description")]
        public string LongDescription { get; set; }

        [JsonProperty(PropertyName = "street_price")]
        public double? StreetPrice { get; set; }

        public int? Discount { get; set; }

        [JsonProperty(PropertyName = "promotion_valid_until")]
        public string PromotionValidUntil { get; set; }

        /// <summary>
        /// Id of the SKU that replaces this one, if any.
        /// </summary>
        public int? Successor { get; set; }

        /// <summary>
        /// Cheapest first (a missing price first of all), then by Pn.
        /// </summary>
        public int CompareTo(SkuListItem other)
        {
            int byPrice = Nullable.Compare(StreetPrice, other.StreetPrice);
            return byPrice != 0 ? byPrice : string.CompareOrdinal(Pn, other.Pn);
        }
    }
}
