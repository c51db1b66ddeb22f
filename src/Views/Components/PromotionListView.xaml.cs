/*
 * A Xamarin.Forms view that lists promotion SKUs, choosing which list to load from its
 * PromotionType property. Each time PromotionType is set, a new PromotionViewModel becomes the
 * BindingContext and its asynchronous load is started and stored in Initializing. Tapping a list
 * item opens that SKU's details in a modal page.
 */
using QualaFen.Portable.ViewModels;
using System;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionListView : ContentView
    {
        /// <summary>
        /// Holds the load task started by the last PromotionType change so callers can await it; it
        /// stays null until PromotionType is first set.
        /// </summary>
        public Task Initializing { get; set; }

        public static readonly BindableProperty PromotionTypeProperty = BindableProperty.Create(nameof(PromotionType), typeof(string), typeof(PromotionListView), default(string), BindingMode.OneWay);
		
        public string PromotionType //GarageSales, Daydeal
        {
            get { return (string)GetValue(PromotionTypeProperty); }
            set { SetValue(PromotionTypeProperty, value); }
        }
        public PromotionListView()
        {
            InitializeComponent();
        }
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                var skuDetailsViewModel = new SkuDetailsViewModel((e.Item as SkuListItemViewModel).Id);
                await Navigation.PushModalAsync(new SkuDetailsPage(skuDetailsViewModel));
            }                
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only PromotionType changes trigger a load, matched case-sensitively; any other
            // value, including null, leaves the view unchanged.
            if (propertyName == PromotionTypeProperty.PropertyName)
            {
                if (String.Compare(PromotionType, "Daydeal") == 0)
                {
                    emptySkuListInfo.Text = ApplicationResources.EMPTY_DAYDEALS;
                    LoadCurrentPromotionSkusToContext();
                }
                else if (String.Compare(PromotionType, "GarageSales") == 0)
                {
                    // Hidden only for garage sales; nothing here makes it visible again if the
                    // type later becomes Daydeal.
                    labelMaxNrOfDevicesPerPartner.IsVisible = false;
                    
                    emptySkuListInfo.Text = ApplicationResources.EMPTY_GARAGE_SALES;
                    LoadGarageSalesSkusToContext();
                }
            }
        }

        private void LoadCurrentPromotionSkusToContext()
        {
            var promotionViewModel = new PromotionViewModel();
            // The context is assigned before loading starts, so bindings attach to the view model
            // that the load fills; each change replaces the previous view model.
            BindingContext = promotionViewModel;
            Initializing = promotionViewModel.LoadCurrentPromotionAndPromotionSkusAsync();
        }

        private void LoadGarageSalesSkusToContext()
        {
            var promotionViewModel = new PromotionViewModel();
            BindingContext = promotionViewModel;
            Initializing = promotionViewModel.LoadGarageSalesSkusAsync();
        }
    }
}
