/*
 * Shows an already fetched list of accessories for one platform, most expensive first, and makes
 * no network call of its own. The constructor sorts and wraps the items once, and LoadItemsAsync
 * then returns that same wrapped list on every load.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Models.Accessories;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories
{
    public class AccessoryListViewModel : BaseListViewModel<SkuListItemViewModel>
    {
        private readonly List<SkuListItemViewModel> _accessories;
        private string _platformName;

        public AccessoryListViewModel(string platformName, List<AccessoryListItem> accessories)
        {
            this._platformName = platformName;
            this._accessories = new List<SkuListItemViewModel>();
            // Sorts the caller's list in place with the descending price comparer; List.Sort is
            // unstable, so items with equal prices may end up in any order.
            accessories.Sort(new AccessoryPriceComparer());
            accessories.ForEach((AccessoryListItem accessory) =>
            {
                this._accessories.Add(new SkuListItemViewModel(accessory));
            });
        }

        public string PlatformName
        {
            get { return this._platformName; }
            set
            {
                this._platformName = value;
                this.OnPropertyChanged("PlatformName");
            }
        }

        public string AccessoriesForPlatformName
        {
            get { return ApplicationResources.ACCESSORY_FOR + " " + this.PlatformName; }
        }

        protected override Task<List<SkuListItemViewModel>> LoadItemsAsync()
        {
            // Hands back the cached list from a started task, which fits the Task-returning load
            // method of the base list view model.
            Task<List<SkuListItemViewModel>> t = new Task<List<SkuListItemViewModel>>(() => { return this._accessories; });
            t.Start();
            return t;
        }
    }
}
