/*
 * Supplies the items for a newest-products list by querying the platform service with a filter
 * whose Newest flag is always set. The parameterless constructor creates that filter. The family
 * and technology constructors chain to it first and then narrow the filter. LoadItemsAsync wraps
 * each returned platform in a PlatformListItemViewModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;

namespace QualaFen.Portable.MvvmApp.Catalog.NewestProducts.ViewModels
{
    public class NewestProductsListViewModel : BaseListViewModel<PlatformListItemViewModel>
    {
        private readonly PlatformRestService _platformStore = new PlatformRestService();

        private PlatformFamily _platformFamily;
        
        private PlatformFilter Filter { get; }

        public NewestProductsListViewModel()
        {
            Filter = new PlatformFilter() { Newest = true };
        }

        public NewestProductsListViewModel(PlatformFamily family) :this()
        {
            CurrentFamily = family;
            // The family filter is set only here, so assigning CurrentFamily later does not change
            // Filter.FamilyFilter.
            Filter.FamilyFilter = CurrentFamily;
        }

        public NewestProductsListViewModel(string technology) : this()
        {
            Filter.Technology = technology;
        }

        public PlatformFamily CurrentFamily
        {
            get { return _platformFamily; }
            set
            {
                _platformFamily = value;
                OnPropertyChanged("CurrentFamily");
            }
        }

        protected override async Task<List<PlatformListItemViewModel>> LoadItemsAsync()
        {
            ResultList<PlatformListItem> platformListItems = await _platformStore.GetPlatformList(Filter);
            List<PlatformListItemViewModel> items = new List<PlatformListItemViewModel>();
            if (platformListItems != null)
            {
                platformListItems.Items.ForEach(item =>
                    items.Add(new PlatformListItemViewModel(item)));
            }
            else
            {
                // When the service returns null, a connection error is shown and an empty list is
                // returned instead of null.
                await DisplayConnectionError();
            }
            return items;
        }
    }
}
