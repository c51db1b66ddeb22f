/*
 * Holds one event item read from JSON by Newtonsoft.Json, with JsonProperty attributes mapping
 * snake_case keys onto the properties; EventDetails extends it with a list of news sections.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    public class Event
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        /// <summary>
        /// With no JsonProperty, Title binds to a key matching its own name, and Json.NET matches
        /// keys case-insensitively, so a "title" key also fills it.
        /// </summary>
        public string Title { get; set; }

        [JsonProperty(PropertyName = "lead_text")]
        public string LeadText { get; set; }

        [JsonProperty(PropertyName = "lead_image_url")]
        public string LeadImageUrl { get; set; }

        /// <summary>
        /// Dates and times in this model stay as raw strings; nothing parses or checks their format
        /// during deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "published_at")]
        public string PublishedAt { get; set; }

        [JsonProperty(PropertyName = "deep_link_url")]
        public string DeepLinkUri { get; set; }

        [JsonProperty(PropertyName = "deep_link_text")]
        public string DeepLinkText { get; set; }

        [JsonProperty(PropertyName = "event_title")]
        public string EventTitle { get; set; }

        [JsonProperty(PropertyName = "location")]
        public string EventLocation { get; set; }

        [JsonProperty(PropertyName = "start_time")]
        public string EventStartDateTime { get; set; }

        [JsonProperty(PropertyName = "end_time")]
        public string EventEndDateTime { get; set; }

        [JsonProperty(PropertyName = "notes")]
        public string EventNotes { get; set; }

    }

    public class EventDetails : Event
    {
        public List<NewsSection> NewsSections { get; set; }
    }
}
