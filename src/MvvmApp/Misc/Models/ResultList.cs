using System.Collections.Generic;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    /// <summary>
    /// The API's list envelope: a count plus its items.
    /// </summary>
    public class ResultList<T>
    {
        public int Count { get; set; }
        public List<T> Items { get; set; }
    }
}
