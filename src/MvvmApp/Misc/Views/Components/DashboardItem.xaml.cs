/*
 * Shows a tappable dashboard tile. Each of its three bindable properties is copied by hand onto
 * the image, label or badge named in the XAML when its value changes, and a tap is raised again as
 * Clicked with the tile as sender.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    /// <summary>
    /// A dashboard tile: an image over a label, with a badge that shows a count above zero.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardItem : ContentView
    {
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(DashboardItem), null, BindingMode.OneWay);

        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(DashboardItem), null, BindingMode.OneWay);

        /// <summary>
        /// The default is 0. Setting a bindable property to its current value raises no change, so
        /// a count left at 0 never reaches the badge, whose first text and visibility then come
        /// from the XAML.
        /// </summary>
        public static readonly BindableProperty BadgeDaydealPromotionCountProperty =
            BindableProperty.Create(nameof(BadgeDaydealPromotionCount), typeof(int), typeof(DashboardItem), 0, BindingMode.OneWay);

        public event EventHandler Clicked;

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        public int BadgeDaydealPromotionCount
        {
            get { return (int)GetValue(BadgeDaydealPromotionCountProperty); }
            set { SetValue(BadgeDaydealPromotionCountProperty, value); }
        }

        public DashboardItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the property values onto the named image, label and badge.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            // The base call still raises PropertyChanged for other listeners before the controls
            // are updated.
            base.OnPropertyChanged(propertyName);

            if (propertyName == ImageSourceProperty.PropertyName)
                image.Source = ImageSource;

            if (propertyName == LabelTextProperty.PropertyName)
                labelText.Text = LabelText;

            if (propertyName == BadgeDaydealPromotionCountProperty.PropertyName)
            {
                badge.Text = BadgeDaydealPromotionCount.ToString();
                // Zero or less hides the badge: 3 shows "3", while 0 sets the text "0" but hides
                // it.
                badge.IsVisible = BadgeDaydealPromotionCount > 0;
            }
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // With no subscriber the tap is dropped.
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
