/*
 * Loads one accessory by id from the accessories REST service and turns it into bindable state: a
 * list of compatible platform items and a single SKU item. RefreshModelData is the only loader, so
 * until it completes CompatiblePlatforms is an empty list and SkuItem is null. The IsBusy flag
 * from the base view model stops overlapping refreshes, and a null service result shows the base
 * connection error instead of changing either property.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Entities.Accessories;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.Accessories;
using Microsoft.AppCenter.Analytics;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories
{
    public class AccessoryDetailsViewModel : BaseViewModel
    {
        public AccessoryDetailsViewModel(int accessoryId)
        {
            this._compatiblePlatforms = new List<PlatformListItemViewModel>();
            this.AccessoryId = accessoryId;
        }

        public int AccessoryId { get; }

        /// <summary>
        /// Replaced as a whole list rather than filled in place, because only the setter raises the
        /// change notification that bound views react to.
        /// </summary>
        private IList<PlatformListItemViewModel> _compatiblePlatforms;
        public IList<PlatformListItemViewModel> CompatiblePlatforms
        {
            get { return this._compatiblePlatforms; }
            set { this._compatiblePlatforms = value; this.OnPropertyChanged("CompatiblePlatforms"); }
        }
        private SkuListItemViewModel _skuItem;
        public SkuListItemViewModel SkuItem
        {
            get { return this._skuItem; }
            set { this._skuItem = value; this.OnPropertyChanged("SkuItem"); }
        }
        /// <summary>
        /// Settable so another service instance can be supplied before the first refresh; defaults
        /// to a new AccessoriesRestService.
        /// </summary>
        public AccessoriesRestService RestService { get; set; } = new AccessoriesRestService();

        public async Task RefreshModelData()
        {
            // A second call made while one is in flight returns at once, without waiting for the
            // first to finish.
            if (this.IsBusy) return;
            this.IsBusy = true;
            Accessory accessory = await this.RestService.GetAccessoryAsync(this.AccessoryId);
            if (accessory != null)
            {
                List<PlatformListItemViewModel> compatiblePlatformsViewModels = new List<PlatformListItemViewModel>();
                foreach (var item in accessory.CompatiblePlatforms)
                {
                    compatiblePlatformsViewModels.Add(new PlatformListItemViewModel(new Models.PlatformDetails.PlatformListItem()
                    {
                        Id = item.Id,
                        Name = item.Name
                    }));
                }
                this.CompatiblePlatforms = compatiblePlatformsViewModels;
                this.SkuItem = new SkuListItemViewModel(new SkuListItem
                {
                    Id = accessory.Id,
                    Pn = accessory.Pn,
                    PlatformName = accessory.Category,
                    LongDescription = accessory.LongDescription,
                    StreetPrice = accessory.StreetPrice,
                    Discount = accessory.Discount
                });
                // The "sku" value sent to analytics is the accessory's Category, which was copied
                // into PlatformName above.
                Analytics.TrackEvent("Show Sku", new Dictionary<string, string> { { "sku", this.SkuItem.PlatformName } });
            }
            else
            {
                await this.DisplayConnectionError();
            }
            this.IsBusy = false;
        }
    }
}
