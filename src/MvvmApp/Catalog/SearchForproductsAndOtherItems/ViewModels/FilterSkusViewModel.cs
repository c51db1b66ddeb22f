/*
 * Loads the SKUs matching a fixed set of filters and wraps each one in a SearchResultItemViewModel
 * for the inherited list. The filters and a family name come in through the constructor. When the
 * base class calls LoadItemsAsync, FilterIds supplies the ids to the filter REST service, and
 * FilterText joins the family and the filter labels into one string.
 */
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.ViewModels
{
    public class FilterSkusViewModel : BaseListViewModel<SearchResultItemViewModel>
    {
        readonly ISearchFilterRestService filterRestService;

        IEnumerable<Filter> filters;
        public IEnumerable<Filter> Filters
        {
            get { return filters; }
            set
            {
                filters = value;

                OnPropertyChanged(nameof(Filters));
                // FilterText is computed from Filters, so its change is announced as well.
                OnPropertyChanged(nameof(FilterText));
            }
        }

        public IEnumerable<int> FilterIds
        {
            // Filters must not be null, because Select on null throws; the same holds for
            // FilterText.
            get { return Filters.Select((filter) => filter.Id);  }
        }

        public string Family { get; }

        public string FilterText
        {
            // For family "Pumps" and labels "A" and "B" this yields "Pumps - A - B"; with no
            // filters it yields "Pumps - ".
            get { return Family + " - " + string.Join(" - ", Filters.Select((filter) => filter.Label) ); }
        }

        public FilterSkusViewModel(IEnumerable<Filter> filters, string family)
        {
            filterRestService = new SearchFilterRestService();

            // Filters is assigned before Family, so the FilterText notification raised by this
            // setter sees Family still null.
            Filters = filters;
            Family = family;
        }

        protected override async Task<List<SearchResultItemViewModel>> LoadItemsAsync()
        {
            var searchResults = await filterRestService.FilterSkus(FilterIds);

            // The wrapping runs in a cold task that Start schedules below; the method then awaits
            // it and returns the finished list.
            Task<List<SearchResultItemViewModel>> task = new Task<List<SearchResultItemViewModel>>(() =>
            {
                List<SearchResultItemViewModel> resultViewModels = new List<SearchResultItemViewModel>();
                searchResults.ForEach((item) =>
                {
                    resultViewModels.Add(new SearchResultItemViewModel() { ResultItem = item });
                });
                return resultViewModels;
            });

            task.Start();

            return await task;
        }
    }
}
