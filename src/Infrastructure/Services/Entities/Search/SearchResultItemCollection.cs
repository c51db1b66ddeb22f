/*
 * Wraps a count and a list of SearchResultItem models from the app's model layer.
 */
using System.Collections.Generic;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.Infrastructure.Services.Entities.Search
{
    public class SearchResultItemCollection
    {
        public int Count { get; set; }
        public List<SearchResultItem> Items { get; set; }
    }
}
