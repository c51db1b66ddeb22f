/*
 * Shows a bindable collection of platform view models in the PlatformList control and turns a tap
 * on an item into an OpenDetailsClicked event that carries a new PlatformListItem with that item's
 * name and id. The list's ItemsSource is copied from Platforms in the constructor and again
 * whenever the bindable property changes, so Platforms must be set for the list to show anything.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.DataControls;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;
using System.Collections;

namespace QualaFen.Portable.MvvmApp.Catalog.ProductsCardView.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductsCardListView : ContentView
    {
        public ICollection<PlatformListItemViewModel> Platforms
        {
            get { return (ICollection<PlatformListItemViewModel>)GetValue(PlatformsProperty); }
            set { SetValue(PlatformsProperty, value); }
        }
        /// <summary>
        /// Defaults to null and binds one way, so the list starts with no source until a binding or
        /// assignment supplies a collection.
        /// </summary>
        public static readonly BindableProperty PlatformsProperty = BindableProperty.Create(nameof(Platforms), typeof(ICollection<PlatformListItemViewModel>), typeof(ProductsCardListView), null, BindingMode.OneWay);

        public event Action<PlatformListItem> OpenDetailsClicked;

        public ProductsCardListView()
        {
            InitializeComponent();
            // Platforms still holds its default null here; the real collection reaches the list
            // through OnPropertyChanged.
            PlatformList.ItemsSource = Platforms;
        }
        private void PlatformList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Tapped items that are not PlatformListItemViewModel are ignored and raise no event.
            var platform = e.Item as PlatformListItemViewModel;
            if (platform != null)
            {
                OpenDetailsClicked?.Invoke(new PlatformListItem() { Name = platform.Name, Id=platform.Id });
            }
        }

        protected override void OnPropertyChanged(string propertyName = default(string))
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == PlatformsProperty.PropertyName)
            {
                PlatformList.ItemsSource = Platforms;
            }
        }
    }
}
