/*
 * Keeps fixed web addresses and a contact mail address as static strings; they are fields rather
 * than constants, so any code can reassign them at run time.
 */
namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public class UrlResources
    {
        public UrlResources()
        {
        }

        public static string PRIVACY_POLICY_URL = "http://www.shop.example/privacy/privacy.html";
        public static string IMPRINT_URL = "https://store.shop.example/Merch/Offer.aspx?p=imprint&lang=de-CH";
        public static string INFO_EMAIL_ADDRESS = "partnerinfo@shop.example";
        public static string IMAGE_ACCESSORIES_URL = "https://media.shop.example/uploads/technology_category/image/accessories.jpg";

    }
}
