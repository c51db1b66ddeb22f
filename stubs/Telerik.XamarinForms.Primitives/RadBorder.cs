// Stand-in for Telerik.XamarinForms.Primitives: RadBorder, RadCheckBox and RadSlideView, made from
// Xamarin.Forms parts. They hold and show their content; no border or indicator is drawn.
using System.Collections;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    /// <summary>A ContentView that keeps its border settings.</summary>
    public class RadBorder : ContentView
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RadBorder), Color.Default);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(Thickness), typeof(RadBorder), default(Thickness));

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(RadBorder), default(Thickness));

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public Thickness CornerRadius
        {
            get { return (Thickness)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }

    public class RadCheckBox : CheckBox
    {
    }

    /// <summary>
    /// Realises one child view per item of ItemsSource (BindingContext = the item) in a row; the
    /// row is the Content, so an app ControlTemplate with a ContentPresenter shows the items.
    /// </summary>
    public class RadSlideView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadSlideView), null,
                propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(((RadSlideView)b).items, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RadSlideView), null,
                propertyChanged: (b, o, n) => BindableLayout.SetItemTemplate(((RadSlideView)b).items, (DataTemplate)n));

        readonly StackLayout items = new StackLayout { Orientation = StackOrientation.Horizontal };

        public RadSlideView()
        {
            Content = items;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public bool IsInfiniteScrollingEnabled { get; set; }

        public double IndicatorFontSize { get; set; }

        public double SelectedIndicatorFontSize { get; set; }
    }
}
