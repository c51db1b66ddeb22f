/*
 * Json.NET reads this class: Id, Name and Description match the API's keys by name, while the two
 * snake_case keys are mapped by attribute.
 */
using Newtonsoft.Json;

namespace QualaFen.Portable.MvvmApp.Misc.Models.Technologies
{
    /// <summary>
    /// JSON shape of one technology of a category.
    /// </summary>
    public class TechnologyDetails
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        [JsonProperty(PropertyName = "short_description")]
        public string ShortDescription { get; set; }

        /// <summary>
        /// When the media_file key is absent, Json.NET leaves MediaFile null.
        /// </summary>
        [JsonProperty(PropertyName = "media_file")]
        public MediaFile MediaFile { get; set; }
    }
}
