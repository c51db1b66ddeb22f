/*
 * A list component that shows platform view models and reports taps as events. Whenever the
 * Platforms value changes, it is copied into the inner list's ItemsSource. A tapped item is turned
 * into a PlatformListItem carrying its name and id, which is then raised through
 * OpenDetailsClicked.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlatformListView
    {
        public event Action<PlatformListItem> OpenDetailsClicked;

        /// <summary>
        /// OneWay means values flow only from the binding source into this control.
        /// </summary>
        public static readonly BindableProperty PlatformsProperty =
            BindableProperty.Create("Platforms", typeof(ICollection<PlatformListItemViewModel>), typeof(PlatformListView), default(ICollection<PlatformListItemViewModel>), BindingMode.OneWay);

        public ICollection<PlatformListItemViewModel> Platforms
        {
            get { return (ICollection<PlatformListItemViewModel>)GetValue(PlatformsProperty); }
            set { SetValue(PlatformsProperty, value); }
        }

        public PlatformListView()
        {
            InitializeComponent();

            // At this point Platforms still holds its default of null. The list stays empty until
            // a value is assigned or bound, which triggers OnPropertyChanged.
            PlatformList.ItemsSource = Platforms;
        }

        void PlatformList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A tapped item of any other type is ignored.
            var platformListItemViewModel = e.Item as PlatformListItemViewModel;
            if (platformListItemViewModel != null)
            {
                // If no handler is subscribed, the null-conditional call does nothing.
                OpenDetailsClicked?.Invoke(new PlatformListItem() { Name = platformListItemViewModel.Name, Id = platformListItemViewModel.Id });
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only changes to Platforms are forwarded to the list. Every other property change
            // simply goes to the base handler.
            if (propertyName == PlatformsProperty.PropertyName)
            {
                PlatformList.ItemsSource = Platforms;
            }
        }
    }
}
