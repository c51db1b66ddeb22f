using System.Collections.Generic;

namespace QualaFen.Portable.Infrastructure.Services.Entities.Accessories
{
    /// <summary>
    /// Wire shape of a platform's accessories: its items.
    /// </summary>
    public class AccessoriesCollection
    {
        public List<Accessory> Items { get; set; }
    }
}
