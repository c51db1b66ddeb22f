namespace QualaFen.Portable.MvvmApp.Shopping.Model
{
    /// <summary>
    /// The SKU of a cart line as the cart page shows it.
    /// </summary>
    public class SkuModel
    {
        public SkuModel(int id, string productNumber, string longDescription, string platformName)
        {
            Id = id;
            ProductNumber = productNumber;
            LongDescription = longDescription;
            PlatformName = platformName;
        }

        public int Id { get; }

        public string ProductNumber { get; }

        public string LongDescription { get; }

        public string PlatformName { get; }
    }
}
