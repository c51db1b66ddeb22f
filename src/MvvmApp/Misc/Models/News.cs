using System.Collections.Generic;
using Newtonsoft.Json;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    /// <summary>
    /// JSON shape of one news item, with the same keys as Event.
    /// </summary>
    public class News
    {
        public int Id { get; set; }
        public string Title { get; set; }

        [JsonProperty(PropertyName = "lead_text")]
        public string LeadText { get; set; }

        [JsonProperty(PropertyName = "lead_image_url")]
        public string LeadImageUrl { get; set; }

        [JsonProperty(PropertyName = "published_at")]
        public string PublishedAt { get; set; }
    }

    /// <summary>
    /// A news item with its link and sections, like EventDetails.
    /// </summary>
    public class NewsDetails : News
    {
        [JsonProperty(PropertyName = "deep_link_url")]
        public string DeepLinkUri { get; set; }

        [JsonProperty(PropertyName = "deep_link_text")]
        public string DeepLinkText { get; set; }

        public List<NewsSection> NewsSections { get; set; }
    }
}
