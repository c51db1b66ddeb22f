using System.Collections.Generic;

namespace QualaFen.Portable.MvvmApp.Misc.Models.Accessories
{
    /// <summary>
    /// Accessories of one category, grouped on the client.
    /// </summary>
    public class AccessoryCategory
    {
        public string Name { get; set; }
        public List<AccessoryListItem> Accessories { get; } = new List<AccessoryListItem>();
    }
}
