/*
 * Builds the SKU list for one platform. A constructor sets the page title and platform id, and
 * LoadItemsAsync asks the platform REST service for that platform's SKUs, filtered by
 * EducationType. It then sorts them and wraps each in a SkuListItemViewModel. When no result comes
 * back, because the id is 0 or the service returned null, the connection error is shown and an
 * empty list is returned.
 */
using Xamarin.Forms;

using System.Collections.Generic;
using System.Threading.Tasks;

using QualaFen.Portable.Infrastructure.Services;
using QualaFen.Portable.Infrastructure.Services.Net;


using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;

using QualaFen.Portable.MvvmApp.Misc.Views;

using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class SkuListViewModel : BaseListViewModel<SkuListItemViewModel>
    {
        private int _platformId;

        private readonly PlatformRestService _platformRestService = new PlatformRestService();

        /// <summary>
        /// Default title, kept only when the parameterless constructor is used.
        /// </summary>
        private string _pageTitle = ApplicationResources.PAGE_TAG_SKUS;

        public SkuListViewModel() { }
        public SkuListViewModel(int id, string name)
        {
            this.PageTitle = name; this.PlatformId = id;
        }

        /// <summary>
        /// Delegates to the id/name constructor, so the platform's name becomes the page title.
        /// </summary>
        public SkuListViewModel(PlatformDetails platformDetails) : this(platformDetails.Id, platformDetails.Name)
        { }


        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; OnPropertyChanged("PageTitle"); }
        }

        public int PlatformId
        {
            get { return _platformId; }
            set {

                _platformId = value;
                OnPropertyChanged("PlatformId");
            }
        }

        /// <summary>
        /// Copied into the filter on each load, so it must be set before loading to take effect.
        /// </summary>
        public EducationType EducationType { get; set; }


        protected override async Task<List<SkuListItemViewModel>> LoadItemsAsync()
        {
            ResultList<SkuListItem> skusList = null;


            // An id of 0 skips the request and leaves skusList null, so the else branch shows the
            // connection error even though nothing was requested.
            if (PlatformId != 0)
            {
                PlatformFilter Filter = new PlatformFilter() { EducationFilter = EducationType };
                skusList = await _platformRestService.GetSkusForPlatform(_platformId,Filter);
            }

            var items = new List<SkuListItemViewModel>();

            if (skusList != null)
            {
                // Sorts in place using SkuListItem's own comparison, so the display order follows
                // that type's comparer.
                skusList.Items.Sort();

                skusList.Items.ForEach(item =>
                {
                    items.Add(new SkuListItemViewModel(item));
                });
            }
            else
            {
               await DisplayConnectionError();
                    
            }

            return items;
        }
    }
}
