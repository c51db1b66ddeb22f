using System.Collections.Generic;

namespace QualaFen.Portable.Infrastructure.Services.Entities.Accessories
{
    /// <summary>
    /// Wire shape of a platform's accessories: a count plus its items.
    /// </summary>
    public class AccessoriesCollection
    {
        public int Count { get; set; }
        public List<Accessory> Items { get; set; }
    }
}
