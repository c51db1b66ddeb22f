/*
 * Holds one platform as the API's JSON gives it: Newtonsoft.Json maps the plain properties by
 * name, ignoring case, and the media_files and quick_specs_url keys through JsonProperty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails
{
    /// <summary>
    /// JSON shape of one platform; Description is HTML.
    /// </summary>
    public class PlatformDetails
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Claim { get; set; }
        /// <summary>
        /// A missing features key leaves Features null rather than empty.
        /// </summary>
        public List<string> Features { get; set; }
        public string Description { get; set; }

        [JsonProperty(PropertyName = "media_files")]
        public List<MediaFile> MediaFiles { get; set; }

        [JsonProperty(PropertyName = "quick_specs_url")]
        public string QuickSpecsUrl { get; set; }
    }
}
