using Newtonsoft.Json;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    /// <summary>
    /// One search hit; RecordId is the id of the accessory, SKU or platform named by Type.
    /// </summary>
    public class SearchResultItem
    {
        public SearchResultType Type { get; set; }

        [JsonProperty(PropertyName = "record_id")]
        public int RecordId { get; set; }

        public string Title { get; set; }

        [JsonProperty(PropertyName = "sub_title")]
        public string SubTitle { get; set; }
    }
}
