/*
 * Wraps one search hit for display, picking an icon from the hit's type and navigating to the
 * matching page when the hit is chosen. ResultItem must be set before ResultIcon or GoToResult is
 * used, because both read its Type.
 */
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories
{
    public class SearchResultItemViewModel : BaseViewModel
    {
        private SearchResultItem _ResultItem;

        /// <summary>
        /// Computed on every read rather than stored, so the ResultItem setter also raises a
        /// ResultIcon change to make bound views fetch the new icon.
        /// </summary>
        public ImageSource ResultIcon => IconFor(this.ResultItem.Type);

        public SearchResultItem ResultItem
        {
            get { return this._ResultItem; }
            set
            {
                this._ResultItem = value;
                this.OnPropertyChanged("ResultItem");
                this.OnPropertyChanged("ResultIcon");
            }
        }

        /// <summary>
        /// Accessories open their details page by RecordId. Platforms open the
        /// categories page with RecordId and Title. Any other type does nothing.
        /// </summary>
        public async Task GoToResult()
        {
            switch (this.ResultItem.Type)
            {
                case SearchResultType.Accessory:
                    // The details view model starts with only the record id; its accessory data
                    // comes later from its own RefreshModelData.
                    AccessoryDetailsViewModel viewModel = new AccessoryDetailsViewModel(this.ResultItem.RecordId);
                    await this.Navigation.PushAsync(new AccessoryDetailsPage(viewModel));
                    break;
                case SearchResultType.Platform:
                    await this.Navigation.PushAsync(new AccessoryCategoriesPage(this.ResultItem.RecordId, this.ResultItem.Title));
                    break;
                default:
                    break;
            }
        }

        private ImageSource IconFor(SearchResultType type)
        {
            string fileName;

            switch (type)
            {
                case SearchResultType.Accessory:
                    fileName = "ResultsListAccessories.png";
                    break;
                // Platform results and any type not listed here share the products icon.
                case SearchResultType.Platform:
                default:
                    fileName = "ResultsListProducts.png";
                    break;
            }

            return ImageSource.FromFile(fileName);
        }
    }
}
