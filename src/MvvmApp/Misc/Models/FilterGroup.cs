/*
 * Groups related Filter entries under a label and a family; CompareTo orders groups by Sort
 * ascending, as Filter does, and does not touch the Filters list.
 */
using System;
using System.Collections.Generic;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    public class FilterGroup : IComparable
    {
        public string Label { get; set; }
        public string Family { get; set; }
        public int Sort { get; set; }

        public List<Filter> Filters { get; set; }

        public int CompareTo(Object obj)
        {
            FilterGroup other = obj as FilterGroup;
            return other != null ? this.Sort.CompareTo(other.Sort) : this.Sort.CompareTo(obj);
        }
    }
}
