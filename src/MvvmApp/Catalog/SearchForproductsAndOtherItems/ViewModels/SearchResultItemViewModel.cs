/*
 * Wraps one search result so a list can show it with an icon for its type and open the matching
 * details page. Setting ResultItem announces both ResultItem and ResultIcon, because the icon is
 * recomputed from the item's Type on every read. GoToResult pushes an accessory, platform or SKU
 * details page built from the item's RecordId, with its Title as well for platforms and SKUs.
 * GoToResultWithFilter does the same, but for SKUs it also passes the filter text; for other types
 * it falls back to GoToResult.
 */
using QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.Views;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories;
using QualaFen.Portable.MvvmApp.Misc.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.ViewModels
{
    public class SearchResultItemViewModel : BaseViewModel
    {
        SearchResultItem _ResultItem;

        public ImageSource ResultIcon
        {
            // Computed on each read, so ResultItem must be set before this is read.
            get { return IconFor(ResultItem.Type); }
        }

        public SearchResultItem ResultItem
        {
            set
            {
                _ResultItem = value;

                OnPropertyChanged(nameof(ResultItem));
                OnPropertyChanged(nameof(ResultIcon));
            }
            get { return _ResultItem; }
        }

        
        public async Task GoToResult()
        {
            // A type outside the three cases pushes no page, and the task completes at once.
            switch (ResultItem.Type)
            {
                case SearchResultType.Accessory:
                    var accessoryViewModel = new AccessoryDetailsViewModel(ResultItem.RecordId);
                    await Navigation.PushAsync(new AccessoryDetailsPage(accessoryViewModel));
                    break;
                case SearchResultType.Platform:
                    var platformViewModel = new PlatformDetailsViewModel(ResultItem.RecordId, ResultItem.Title);
                    await Navigation.PushAsync(new PlatformDetailsPage(platformViewModel));
                    break;
                case SearchResultType.Sku:
                    await Navigation.PushAsync(new Views.SkuDetailsPage(new SkuDetailsViewModel(ResultItem.RecordId) { PageTitle = ResultItem.Title }));
                    break;
            }
        }

        public async Task GoToResultWithFilter(string filterText)
        {
            if(ResultItem.Type == SearchResultType.Sku)
            {
                // Passes filtersApplied as true together with the filter text into
                // SkuDetailsViewModel, which stores them in FiltersApplied and FilterText.
                await Navigation.PushAsync(new Views.SkuDetailsPage(new SkuDetailsViewModel(ResultItem.RecordId, true, filterText) { PageTitle = ResultItem.Title }));
            } else
            {
                await GoToResult();
            }
        }

        private ImageSource IconFor(SearchResultType type ) 
        {
            string path;

            switch (type) {
                case SearchResultType.Accessory:
                    path = "ResultsListAccessories.png";
                    break;
                case SearchResultType.Platform:
                    path = "ResultsListProducts.png";
                    break;
                case SearchResultType.Sku:
                    path = "ResultsListSKU.png";
                    break;
                // Any type other than the three named ones gets the products icon, the same icon
                // Platform uses.
                default:
                    path = "ResultsListProducts.png";
                    break;
            }

            // The path is a plain file name that ImageSource.FromFile resolves.
            return ImageSource.FromFile(path);
        }
    }
}
