using Newtonsoft.Json;

namespace QualaFen.Portable.MvvmApp.Misc.Models.Highlights
{
    /// <summary>
    /// JSON shape of one dashboard highlight; Image is an image URL.
    /// </summary>
    public class HighlightItem
    {
        public int Id { get; set; }
        public string Title { get; set; }

        [JsonProperty(PropertyName = "lead_text")]
        public string LeadText { get; set; }

        public string Image { get; set; }

        [JsonProperty(PropertyName = "platform_id")]
        public int PlatformId { get; set; }

        [JsonProperty(PropertyName = "deep_link_url")]
        public string DeepLinkUri { get; set; }
    }
}
