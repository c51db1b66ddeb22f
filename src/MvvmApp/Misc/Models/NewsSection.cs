using Newtonsoft.Json;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    /// <summary>
    /// A section of news or event details.
    /// </summary>
    public class NewsSection
    {
        public string Title { get; set; }
        public string Body { get; set; }

        [JsonProperty(PropertyName = "image_url")]
        public string ImageUrl { get; set; }
    }
}
