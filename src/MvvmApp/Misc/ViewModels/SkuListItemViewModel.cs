/*
 * Turns one SKU list entry into display strings and offers adding it to the cart or opening its
 * platform. The constructor derives price, discount, discounted price and promotion end text with
 * de-CH formatting; AddSkuToCart turns the displayed values back into a Sku through ParseToSku and
 * ParseDiscount, so Discount's text form must stay parseable. The parameterless constructor leaves
 * every value at its default.
 */
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.MvvmApp.Shopping.Views;
using System.Globalization;
using QualaFen.Portable.Domain.Cart;
using QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class SkuListItemViewModel : BaseViewModel
    {
        public SkuListItemViewModel()
        {
        }

        public SkuListItemViewModel(SkuListItem listItem)
        {
            CultureInfo swissGerman = new CultureInfo("de-CH", true);

            Id = listItem.Id;
            ProductNumber = listItem.Pn;
            PlatformName = listItem.PlatformName;
            // A missing platform id becomes 0, which also keeps ShowPlatformInfo false.
            PlatformId = listItem.PlatformId ?? default(int);

            if (!string.IsNullOrWhiteSpace(listItem.PromotionValidUntil))
            {
                // The date is parsed with the current culture and written as day and abbreviated
                // de-CH month, then wrapped in the label and spaces. Blank input leaves
                // PromotionValidUntil null.
                string promotionValidUntil =  System.DateTime.Parse(listItem.PromotionValidUntil).ToString("dd. MMM", swissGerman.DateTimeFormat);
                PromotionValidUntil = " " + ApplicationResources.UNTIL + ": " + promotionValidUntil + "  ";
            }

            LongDescription = listItem.LongDescription;
            PriceNumericRepresentation = listItem.StreetPrice ?? default(double);
            Successor = listItem.Successor;

            // A zero or missing street price shows a fixed placeholder instead of a currency
            // amount.
            if (PriceNumericRepresentation > 0)
            {
                Price = PriceNumericRepresentation.ToString("C", swissGerman.NumberFormat);
            }
            else
            {
                Price = "CHF -";
            }

            // Example: price 200 and discount 15 give Discount "15%" and a discounted amount of
            // 200 * 85 / 100 = 170, formatted as currency. A discount without a positive price
            // gets the placeholder; no discount leaves both properties null.
            if (listItem.Discount != null && listItem.Discount > 0)
            {
                Discount = listItem.Discount + "%";

                int discount = listItem.Discount ?? 0;

                if (PriceNumericRepresentation > 0)
                {
                    var newPrice = (PriceNumericRepresentation * (100 - discount)) / 100;
                    DiscountPrice = newPrice.ToString("C", swissGerman.NumberFormat);
                }
                else
                {
                    DiscountPrice = "CHF -";
                }
            }

            ShowPlatformInfo = false;
        }

        string discount;
        public string Discount
        {
            get => discount;
            set
            {
                discount = value;
                OnPropertyChanged("Discount");
            }
        }

        string discountPrice;
        public string DiscountPrice
        {
            get => discountPrice;
            set
            {
                discountPrice = value;
                OnPropertyChanged("DiscountPrice");
            }
        }

        string promotionValidUntil;
        public string PromotionValidUntil
        {
            get => promotionValidUntil;
            set
            {
                promotionValidUntil = value;
                OnPropertyChanged("PromotionValidUntil");
            }
        }

        int id;
        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        string longDescription;
        public string LongDescription
        {
            get => longDescription;
            set
            {
                longDescription = value;
                OnPropertyChanged("LongDescription");
            }
        }

        int platformId;
        public int PlatformId
        {
            get => platformId;
            set
            {
                platformId = value;
                OnPropertyChanged("PlatformId");
            }
        }

        string platformName;
        public string PlatformName
        {
            get => platformName;
            set
            {
                platformName = value;
                OnPropertyChanged("PlatformName");
            }
        }

        string price;
        public string Price
        {
            get => price;
            set
            {
                price = value;
                OnPropertyChanged("Price");
            }
        }

        double priceNumericRepresentation;
        public double PriceNumericRepresentation
        {
            get => priceNumericRepresentation;
            set
            {
                priceNumericRepresentation = value;
                OnPropertyChanged("PriceNumericRepresentation");
            }
        }

        string productNumber;
        public string ProductNumber
        {
            get => productNumber;
            set
            {
                productNumber = value;
                OnPropertyChanged("ProductNumber");
            }
        }

        int? successor;
        public int? Successor
        {
            get => successor;
            set
            {
                successor = value;
                OnPropertyChanged("Successor");
            }
        }

        bool showPlatformInfo;
        public bool ShowPlatformInfo
        {
            // True only when the flag is set and a real platform id is present; the constructor
            // sets the flag false, so it must be turned on from outside.
            get => showPlatformInfo && PlatformId > 0;
            set
            {
                showPlatformInfo = value;
                OnPropertyChanged("ShowPlatformInfo");
            }
        }

        /// <summary>
        /// Guards against double taps: a second call while the first is still adding and navigating
        /// returns at once.
        /// </summary>
        bool userTapped = false;
        public async void AddSkuToCart()
        {
            if (userTapped) return;

            userTapped = true;
            var skuToAdd = ParseToSku(this);

            // The cart page is opened only after the add use case has completed.
            await App.AddCartItemUseCase.Execute(skuToAdd);

            CartPage cartPage = new CartPage(App.CartViewModel);
            await Navigation.PushAsync(cartPage);

            userTapped = false;
        }

        /// <summary>
        /// An empty name is passed; PlatformDetailsViewModel replaces Name only through
        /// UpdateFromModel.
        /// </summary>
        public void NavigateToPlatformDetailsPage()
        {
            Navigation.PushAsync(new PlatformDetailsPage(new PlatformDetailsViewModel(PlatformId, "")));
        }

        /// <summary>
        /// Reverses the Discount format by dropping its last character, the percent sign: "15%"
        /// becomes 15. Null or empty gives null, so an item without discount adds a Sku without
        /// one; text in any other form makes int.Parse throw.
        /// </summary>
        private static int? ParseDiscount(string discount)
        {
            if (!string.IsNullOrEmpty(discount))
            {              
                return int.Parse(discount.Remove(discount.Length - 1));
            }

            return null;
        }

        /// <summary>
        /// PlatformName fills both Category and PlatformName, and Price takes the undiscounted
        /// numeric value rather than the formatted or discounted strings.
        /// </summary>
        private static Sku ParseToSku(SkuListItemViewModel skuListItem)
        {
            return new Sku
            {
                Id = skuListItem.Id,
                Category = skuListItem.PlatformName,
                Discount = ParseDiscount(skuListItem.Discount),
                LongDescription = skuListItem.LongDescription,
                PlatformId = skuListItem.PlatformId,
                PlatformName = skuListItem.PlatformName,
                Price = skuListItem.PriceNumericRepresentation,
                ProductNumber = skuListItem.ProductNumber
            };
        }
    }
}
