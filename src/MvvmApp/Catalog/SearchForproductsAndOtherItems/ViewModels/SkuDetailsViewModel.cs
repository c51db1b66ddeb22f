/*
 * Loads one SKU and, when that SKU names a successor, loads the successor as well, exposing both
 * as SkuListItemViewModels with platform info shown. The constructor starts the load without
 * awaiting it, so SkuListItem, HasSuccessor and SkuListItemSuccessor fill in later and announce
 * themselves through property-change notifications. GoToFilters navigates back past the page
 * directly below the current one. FiltersApplied and FilterText hold whatever values the caller
 * passed to the constructor.
 */
using System;
using Xamarin.Forms;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;

namespace QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.ViewModels
{
    public class SkuDetailsViewModel : BaseViewModel
    {
        private readonly SkuRestService _skuRestService;

        private bool _hasSuccessor;
        public bool HasSuccessor
        {
            get { return _hasSuccessor; }
            private set
            {
                _hasSuccessor = value;
                OnPropertyChanged(nameof(HasSuccessor));
            }
        }

        private SkuListItemViewModel _skuListItem;
        public SkuListItemViewModel SkuListItem
        {
            get { return _skuListItem; }
            private set
            {
                _skuListItem = value;
                OnPropertyChanged(nameof(SkuListItem));
            }
        }

        public Command GoToFiltersCommand { get; private set; }
        public void GoToFilters()
        {
            // NavigationStack must hold at least two pages. The page just below the current one is
            // removed so that the pop goes two levels back; for example, pages A, B, C become A,
            // C, and the pop then leaves A.
            var page = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
            Navigation.RemovePage(page);
            // The pop is not awaited, so GoToFilters returns before the navigation finishes.
            Navigation.PopAsync();
        }

        private SkuListItemViewModel _skuListItemSuccessor;
        public SkuListItemViewModel SkuListItemSuccessor
        {
            get { return _skuListItemSuccessor; }
            private set
            {
                _skuListItemSuccessor = value;
                OnPropertyChanged(nameof(SkuListItemSuccessor));
            }
        }

        private string pageTitle;
        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        public bool FiltersApplied { get; set; } = false;

        public string FilterText { get; set; } = "";


        public SkuDetailsViewModel(int skuId, bool filtersApplied = false, string filterText = "")
        {
            _skuRestService = new SkuRestService();
            GoToFiltersCommand = new Command(GoToFilters);

            // This async void call returns at its first await, so the two assignments below run
            // before the SKU arrives, and any exception it throws does not reach this constructor.
            GetSkuListItem(skuId);

            FiltersApplied = filtersApplied;
            FilterText = filterText;
        }

        private async void GetSkuListItem(int skuId)
        {
            var sku = await _skuRestService.GetSkuAsync(skuId);
            SkuListItem = new SkuListItemViewModel(sku) { ShowPlatformInfo = true };

            // HasSuccessor is set before the successor is fetched, so for a while it is true while
            // SkuListItemSuccessor is still null.
            if (SkuListItem.Successor.HasValue)
            {
                HasSuccessor = true;
                var successor = await _skuRestService.GetSkuAsync(SkuListItem.Successor.Value);
                if (successor != null) {
                    SkuListItemSuccessor = new SkuListItemViewModel(successor) { ShowPlatformInfo = true };
                }
                else
                {
                    // When the successor lookup returns null, an empty SkuListItemViewModel fills
                    // the property instead of leaving it null.
                    SkuListItemSuccessor = new SkuListItemViewModel() { ShowPlatformInfo = true };
                }
            }
            else
            {
                HasSuccessor = false;
            }
        }
    }
}
