// Stand-in for Telerik.XamarinForms.DataControls: RadListView is a StackLayout that realises one
// child view per item of ItemsSource (BindingContext = the item) from ItemTemplate, whose root is a
// ListViewTemplateCell. Item style and grid layout settings are only kept.
using System.Collections;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    public class RadListView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadListView), null,
                propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(b, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RadListView), null,
                propertyChanged: (b, o, n) => BindableLayout.SetItemTemplate(b, (DataTemplate)n));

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

        public ListViewItemStyle ItemStyle { get; set; }

        public ListViewGridLayout LayoutDefinition { get; set; }
    }
}

namespace Telerik.XamarinForms.DataControls.ListView
{
    /// <summary>The root of an item template: a ContentView whose content is View.</summary>
    [ContentProperty(nameof(View))]
    public class ListViewTemplateCell : ContentView
    {
        public View View
        {
            get { return Content; }
            set { Content = value; }
        }
    }

    public class ListViewItemStyle
    {
        public Color BorderColor { get; set; }

        public double BorderWidth { get; set; }

        public BorderLocation BorderLocation { get; set; }
    }

    public enum BorderLocation
    {
        None
    }

    public class ListViewGridLayout
    {
        public double HorizontalItemSpacing { get; set; }

        public double ItemLength { get; set; }

        public int SpanCount { get; set; }

        public double VerticalItemSpacing { get; set; }
    }
}
