using System.Collections.Generic;
using Newtonsoft.Json;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    /// <summary>
    /// JSON shape of a sent push notification; CustomData may hold "deep_link_url".
    /// </summary>
    public class Notification
    {
        public string Title { get; set; }
        public string Body { get; set; }

        [JsonProperty(PropertyName = "published_at")]
        public string PublishedAt { get; set; }

        [JsonProperty(PropertyName = "custom_data")]
        public Dictionary<string, object> CustomData { get; set; }
    }
}
