/*
 * Builds a filter screen whose controls are generated in code from a FilterPageViewModel that is
 * also its binding context. The constructor subscribes to the view model's change notifications
 * and then starts loading filter groups. A "Families" change rebuilds a row of toggle buttons, and
 * a "Filters" change rebuilds labelled filter group views. Tapping a family button makes it the
 * only selected one and passes its text back to the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    public partial class SkuFilterPage : ContentPage
    {
        FilterPageViewModel ViewModel;
        Task isLoading;
        List<string> familySort = new List<string>() { "Notebooks", "Desktops", "Displays" };

        public SkuFilterPage()
        {
            InitializeComponent();
            ViewModel = new FilterPageViewModel(null);
            Title = ApplicationResources.SKU_FILTER_PAGE_TITLE;
            BindingContext = ViewModel;
            // Subscribing before the load starts means change notifications raised during loading
            // still reach the handler.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            isLoading = ViewModel.LoadFilterGroups();
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these two property names trigger a rebuild; any other change is ignored here.
            switch(e.PropertyName)
            {
                case "Filters":
                    PopulateFilters(ViewModel.Filters);
                    break;
                case "Families":
                    PopulateFamilyFilters();
                    break;
            }
        }

        void PopulateFamilyFilters()
        {
            // Each rebuild clears the old buttons first, so repeated notifications never duplicate
            // them.
            FamilyFilters.Children.Clear();
            var families = ViewModel.Families.OrderBy(FamilySortFuction).ThenBy(a => a);
            foreach(var f in families)
            {
                var btn = new ToggleButton() { Text = f, Margin = new Thickness(5,0), HeightRequest = 33 };
                FlexLayout.SetGrow(btn,1);
                btn.Clicked += FamilySelected;
                FamilyFilters.Children.Add(btn);
            }
        }

        /// <summary>
        /// Names listed in familySort get their list position, and any other name gets
        /// Int32.MaxValue so it sorts after them; for example, Servers, Displays, Accessories and
        /// Notebooks come out as Notebooks, Displays, Accessories, Servers, with the last two
        /// ordered by ThenBy.
        /// </summary>
        int FamilySortFuction(string b)
        {
            var index = familySort.FindIndex(a => a == b);
            if (index <= -1)
                return Int32.MaxValue;
            return index;
        }

        void FamilySelected(object sender, System.EventArgs e)
        {
            if (sender.GetType() == typeof(ToggleButton))
            {
                // Clearing every button before selecting the sender keeps at most one family
                // selected.
                foreach (ToggleButton t in FamilyFilters.Children)
                {
                    t.Selected = false;
                }
                var selected = sender as ToggleButton;
                selected.Selected = true;
                ViewModel.SelectFamily(selected.Text);
            }
        }

        void PopulateFilters(List<FilterGroupViewModel> filters)
        {
            FilterContainer.Children.Clear();
            // Groups appear in ascending FilterGroup.Sort order, and each one gets a caption label
            // followed by its view.
            foreach (var f in filters.OrderBy(f => f.FilterGroup.Sort))
            {
                var filterName = f.FilterGroup.Label;
                var labelView = new Label() { Text = filterName, StyleClass = new[] { "TextSmallGrayDarker" }, Margin = new Thickness(5,0) };
                FilterContainer.Children.Add(labelView);
                var filterView = new FilterGroupView(f);
                FilterContainer.Children.Add(filterView);
            }
        }
    }
}
