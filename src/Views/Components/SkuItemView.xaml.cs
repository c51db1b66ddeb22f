/*
 * Shows one SKU list entry by copying text from the bound SkuListItemViewModel into the named
 * labels each time the SkuItemModel bindable property changes. The price label's look is switched
 * through the "PriceStyle" resource key: it starts as the default style and becomes the
 * pre-discount style when a discount string is present. Taps are passed on to the view model to
 * add the SKU to the cart or open the platform details page.
 */
using System;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SkuItemView : ContentView
    {
        /// <summary>
        /// No default value is given, so SkuItemModel stays null until a value is bound or set.
        /// </summary>
        public static readonly BindableProperty SkuItemModelProperty = BindableProperty.Create("SkuItemModel", typeof(SkuListItemViewModel), typeof(SkuItemView));


        public SkuListItemViewModel SkuItemModel
        {
            get => (SkuListItemViewModel)GetValue(SkuItemModelProperty);
            set => SetValue(SkuItemModelProperty, value);
        }

        public SkuItemView()
        {
            InitializeComponent();

            // Begin with 'Default' price style
            Resources["PriceStyle"] = Resources["PriceDefault"];
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only replacing the SkuItemModel object refreshes the labels; property changes inside
            // the current view model are not picked up here.
            if (propertyName == SkuItemModelProperty.PropertyName)
            {
                SetPropertyValues();
            }
        }

        private void SetPropertyValues()
        {
            // With a null model, the labels keep whatever text they last showed.
            if (SkuItemModel == null)
                return;

            productNumber.Text = SkuItemModel.ProductNumber;
            longDescription.Text = SkuItemModel.LongDescription;
            price.Text = SkuItemModel.Price;
            discountPrice.Text = SkuItemModel.DiscountPrice;
            discount.Text = SkuItemModel.Discount;
            promotionValidUnitl.Text = SkuItemModel.PromotionValidUntil;

            // If a discount is specified, change the Price text style and make the "Discount" percentage visible
            if (!string.IsNullOrEmpty(SkuItemModel.Discount))
            {
                Resources["PriceStyle"] = Resources["PriceBeforeDiscount"];
                percentageField.IsVisible = true;
            }
            else
            {
                Resources["PriceStyle"] = Resources["PriceDefault"];
                percentageField.IsVisible = false;
            }

            // Platform setting; if true, swap fields
            if (SkuItemModel.ShowPlatformInfo)
            {
                // These assignments must come after the earlier ones because they overwrite
                // productNumber, which then shows the platform name while platformName shows the
                // product number.
                platformName.IsVisible = true;
                productNumber.Text = SkuItemModel.PlatformName;
                platformName.Text = SkuItemModel.ProductNumber;
            }

            platformInfo.IsVisible = SkuItemModel.ShowPlatformInfo;
        }

        #region Click handling

        void TapGestureRecognizer_AddToShoppingCart(object sender, EventArgs e)
        {
            // A tap before a model is bound does nothing.
            if(SkuItemModel != null)
                SkuItemModel.AddSkuToCart();
        }

        void TapGestureRecognizer_ShowPlatformInfo(object sender, EventArgs e)
        {
            if (SkuItemModel != null)
                SkuItemModel.NavigateToPlatformDetailsPage();
        }
        #endregion
    }
}
