/*
 * Kinds of search result, where Accessory is zero and therefore the enum's default value.
 */
namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    public enum SearchResultType
    {
        Accessory,
        Sku,
        Platform
    }
}
