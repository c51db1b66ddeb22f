/*
 * Represents one selectable filter with an id and a label; CompareTo orders filters by Sort
 * ascending, so sorting a list puts lower Sort values first.
 */
using System;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    public class Filter : IComparable
    {
        public int Id { get; set; }
        public string Label { get; set; }
        public int Sort { get; set; }

        public int CompareTo(Object obj)
        {
            Filter other = obj as Filter;
            return other != null ? this.Sort.CompareTo(other.Sort) : this.Sort.CompareTo(obj);
        }
    }
}
