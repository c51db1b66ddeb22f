/*
 * Holds one technology category as the API's JSON gives it: lead_text and image_url map through
 * JsonProperty, and the other keys map by name.
 */
using Newtonsoft.Json;

namespace QualaFen.Portable.MvvmApp.Misc.Models.Technologies
{
    /// <summary>
    /// JSON shape of one technology category.
    /// </summary>
    public class CategoryDetails
    {
        public int Id { get; set; }
        public string Name { get; set; }

        [JsonProperty(PropertyName = "lead_text")]
        public string LeadText { get; set; }

        [JsonProperty(PropertyName = "image_url")]
        public string ImageUrl { get; set; }
    }
}
