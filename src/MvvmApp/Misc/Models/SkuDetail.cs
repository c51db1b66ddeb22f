using System.Collections.Generic;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    /// <summary>
    /// JSON shape of one SKU with its specs (name → value).
    /// </summary>
    public class SkuDetail : SkuListItem
    {
        public Dictionary<string, string> Specs { get; set; }
    }
}
