/*
 * Orders SKU items by StreetPrice from highest to lowest: with prices 10 and 20, Compare(10, 20)
 * returns 1, so 20 sorts first.
 */
using System.Collections.Generic;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories
{
    public class AccessoryPriceComparer : IComparer<SkuListItem>
    {
        public int Compare(SkuListItem x, SkuListItem y)
        {
            return x.StreetPrice == y.StreetPrice ? 0 : (x.StreetPrice < y.StreetPrice ? 1 : -1);
        }
    }
}
