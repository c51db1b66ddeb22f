/*
 * Loads the platform list for one filter and wraps each entry in a PlatformListItemViewModel. Each
 * constructor chains to the default one, which creates the filter, and then sets one criterion:
 * education type, family or technology. LoadItemsAsync sends that filter to the platform REST
 * service and hands the same filter object to every row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Auth;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class PlatformListViewModel : BaseListViewModel<PlatformListItemViewModel>
    {
        private readonly PlatformRestService _platformStore = new PlatformRestService();
        private PlatformFamily _platformFamily;
        private string _currentTechnology;

        public PlatformListViewModel()
        {
            Filter = new PlatformFilter();
        }

        public PlatformListViewModel(EducationType educationType) : this()
        {
            Filter.EducationFilter = educationType;
        }

        /// <summary>
        /// The family is kept both as CurrentFamily for the view and in the filter for the request.
        /// </summary>
        public PlatformListViewModel(PlatformFamily family) : this()
        {
            CurrentFamily = family;
            Filter.FamilyFilter = CurrentFamily;
        }

        public PlatformListViewModel(string technology) : this()
        {
            Filter.Technology = technology;
        }

        public PlatformFamily CurrentFamily
        {
            get => _platformFamily;
            set
            {
                _platformFamily = value;
                OnPropertyChanged("CurrentFamily");
            }
        }

        public string CurrentTechnology
        {
            get => _currentTechnology;
            set
            {
                _currentTechnology = value;
                OnPropertyChanged("CurrentTechnology");
            }
        }

        private PlatformFilter Filter { get; }

        protected override async Task<List<PlatformListItemViewModel>> LoadItemsAsync()
        {
            var platformList = await _platformStore.GetPlatformList(Filter);

            var items = new List<PlatformListItemViewModel>();
            if (platformList != null)
            {
                // Every row gets a reference to this one Filter, so the rows and the details pages
                // opened from them read the same filter state.
                platformList.Items.ForEach(item => items.Add(new PlatformListItemViewModel(item)
                {
                    FilterContext = Filter
                }));
            }
            else
            {
                // A null list means the request failed; the error is shown and an empty list
                // returned.
                await DisplayConnectionError();
            }

            return items;
        }
    }
}
