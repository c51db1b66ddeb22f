// Stand-in for Telerik.XamarinForms.Primitives: RadTabView and TabViewItem. The tab view shows a
// header button per item and holds every item's content, only the selected one visible.
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public class RadTabView : ContentView
    {
        readonly StackLayout headers = new StackLayout { Orientation = StackOrientation.Horizontal };
        readonly Grid pages = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

        public RadTabView()
        {
            Items.CollectionChanged += (s, e) => Build();
            Content = new StackLayout { Children = { headers, pages } };
        }

        public ObservableCollection<TabViewItem> Items { get; } = new ObservableCollection<TabViewItem>();

        /// <summary>Lays out headers and contents again; the first item is selected when none is.</summary>
        internal void Build()
        {
            headers.Children.Clear();
            pages.Children.Clear();
            foreach (var item in Items)
            {
                item.Parent = this;
                var header = new Button();
                header.SetBinding(Button.TextProperty, new Binding(nameof(TabViewItem.HeaderText), source: item));
                header.Clicked += (s, e) => item.IsSelected = true;
                headers.Children.Add(header);
                if (item.Content != null)
                    pages.Children.Add(item.Content);
            }
            Select(Items.FirstOrDefault(i => i.IsSelected) ?? Items.FirstOrDefault());
        }

        internal void Select(TabViewItem selected)
        {
            foreach (var item in Items)
            {
                item.IsSelected = item == selected;
                if (item.Content != null)
                    item.Content.IsVisible = item == selected;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var item in Items)
                SetInheritedBindingContext(item, BindingContext);
        }
    }

    [ContentProperty(nameof(Content))]
    public class TabViewItem : Element
    {
        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(TabViewItem), null);

        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(TabViewItem), false,
                propertyChanged: (b, o, n) =>
                {
                    if ((bool)n && ((TabViewItem)b).Parent is RadTabView tabView)
                        tabView.Select((TabViewItem)b);
                });

        View content;

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public View Content
        {
            get { return content; }
            set
            {
                content = value;
                (Parent as RadTabView)?.Build();
            }
        }
    }
}
