/*
 * Fetches a platform's SKUs through the accessories-of-platform use case, which wraps a
 * PlatformRestService, and turns them into AccessoryCategory objects that each hold
 * AccessoryListItem entries. The constructor fixes the page texts from the platform name.
 * LoadItemsAsync does the fetch and the grouping each time the base list view model loads its
 * items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QualaFen.Portable.ApplicationLogic.UseCases.Catalog.GetAccessoryFromPlatform;
using QualaFen.Portable.Domain.Cart;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Models.Accessories;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories
{
    /// <summary>
    /// Groups a platform's accessories into categories keyed by Category.
    /// Categories are ordered by name.
    /// </summary>
    public class CategoriesViewModel : BaseListViewModel<AccessoryCategory>
    {
        private readonly GetAccessoriesOfPlatform _getAccessoryFromPlatformUseCase;
        private string _introductionText;
        private string _pageTitle;
        private int _platformId;
        private string _platformName;

        public CategoriesViewModel(int platformId, string platformName)
        {
            this.PlatformId = platformId;
            // PlatformName must be set before IntroductionText, which appends it with no
            // separator; later changes to PlatformName do not update the introduction.
            this.PlatformName = platformName;
            this.PageTitle = ApplicationResources.ACCESSORY_CATEGORIES_PAGETITLE;
            this.IntroductionText = ApplicationResources.ACCESSORY_CATEGORIES_INTRODUCTION + this.PlatformName;
            this._getAccessoryFromPlatformUseCase = new GetAccessoryForPlatformUseCase(new PlatformRestService());
        }

        public string IntroductionText
        {
            get { return this._introductionText; }
            set
            {
                this._introductionText = value;
                this.OnPropertyChanged("IntroductionText");
            }
        }

        public string PageTitle
        {
            get { return this._pageTitle; }
            set
            {
                this._pageTitle = value;
                this.OnPropertyChanged("PageTitle");
            }
        }

        public int PlatformId
        {
            get { return this._platformId; }
            set
            {
                this._platformId = value;
                this.OnPropertyChanged("PlatformId");
            }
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


        protected override async Task<List<AccessoryCategory>> LoadItemsAsync()
        {
            List<AccessoryCategory> categories = new List<AccessoryCategory>();
            // Copies the result into a mutable list because the loop below shrinks it on every
            // pass.
            List<Sku> accessories = (await this._getAccessoryFromPlatformUseCase.ExecuteAsync(this._platformId)).Items.ToList();

            // Each pass takes the category of the first remaining SKU, pulls out every SKU that
            // shares it, and keeps the rest for the next pass. A pass always removes at least the
            // first item, so the loop ends. Example: categories [B, A, B] give group B with two
            // items, then group A. Null categories compare equal to each other and form a single
            // group.
            while (accessories.Count != 0)
            {
                Sku firstAccessory = accessories[0];
                List<Sku> accessoriesForCategory = accessories.Where(item => item.Category == firstAccessory.Category).ToList();
                accessories = accessories.Where(item => item.Category != firstAccessory.Category).ToList();

                AccessoryCategory categoryObj = new AccessoryCategory { Name = firstAccessory.Category };
                foreach (Sku accessory in accessoriesForCategory)
                {
                    // Maps SKU fields onto list-item names: ProductNumber to Pn, Price to
                    // StreetPrice and Category to PlatformName. Within a category, items keep
                    // their source order.
                    AccessoryListItem accessoryObj = new AccessoryListItem
                    {
                        Id = accessory.Id,
                        Pn = accessory.ProductNumber,
                        LongDescription = accessory.LongDescription,
                        StreetPrice = accessory.Price,
                        PlatformName = accessory.Category
                    };
                    categoryObj.Accessories.Add(accessoryObj);
                }

                categories.Add(categoryObj);
            }

            // Sorting by name replaces the first-seen order, so [B, A] becomes [A, B]; the default
            // string comparer puts a null name first.
            return categories.OrderBy(ac => ac.Name).ToList();
        }
    }
}
