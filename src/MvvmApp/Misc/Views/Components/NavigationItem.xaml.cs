/*
 * Shows a text label and a right-hand icon taken from two bindable properties, and reports taps
 * through a plain Clicked event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationItem : ContentView
    {
        public static readonly BindableProperty ButtonClickProperty =
            BindableProperty.Create(nameof(Clicked), typeof(EventHandler), typeof(DashboardItem), null, BindingMode.OneWay);

        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(NavigationItem), null, BindingMode.OneWay);

        public static readonly BindableProperty IconSourceRightProperty =
            BindableProperty.Create(nameof(IconSourceRight), typeof(ImageSource), typeof(NavigationItem), null, BindingMode.OneWay);

        public event EventHandler Clicked;

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        public ImageSource IconSourceRight
        {
            get { return (ImageSource)GetValue(IconSourceRightProperty); }
            set { SetValue(IconSourceRightProperty, value); }
        }

        public NavigationItem()
        {
            InitializeComponent();

            // At construction both properties still hold their null defaults, so this only resets
            // the children; later values arrive through OnPropertyChanged.
            labelText.Text = LabelText;
            iconRight.Source = IconSourceRight;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            
            // Each property name is checked separately, which keeps the named child in step
            // whenever a binding or setter changes the value.
            if (propertyName == LabelTextProperty.PropertyName)
                labelText.Text = LabelText;
           
            if (propertyName == IconSourceRightProperty.PropertyName)
                iconRight.Source = IconSourceRight;
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Raises Clicked with this view as sender and empty args, dropping the tap's own
            // sender; with no subscribers nothing happens.
            Clicked?.Invoke(this, EventArgs.Empty);
        }



    }
}
