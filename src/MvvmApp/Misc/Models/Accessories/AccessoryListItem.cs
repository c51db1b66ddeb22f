namespace QualaFen.Portable.MvvmApp.Misc.Models.Accessories
{
    /// <summary>
    /// An accessory row, shown like a SKU.
    /// </summary>
    public class AccessoryListItem : SkuListItem
    {
    }
}
