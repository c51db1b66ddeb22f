using Newtonsoft.Json;

namespace QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails
{
    /// <summary>
    /// JSON shape of a platform in a list; PreviewImage is an image URL.
    /// </summary>
    public class PlatformListItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Claim { get; set; }

        [JsonProperty(PropertyName = "preview_image")]
        public string PreviewImage { get; set; }
    }
}
