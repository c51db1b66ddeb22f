/*
 * Runs a free-text search and turns each result into a SearchResultItemViewModel for the inherited
 * list. The query is held in SearchInput and is read only when the base class calls
 * LoadItemsAsync, so it must be set before a load. The REST service is supplied through the
 * constructor.
 */
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.ViewModels
{
    public class SearchViewModel : BaseListViewModel<SearchResultItemViewModel>
    {
        readonly ISearchRestService _searchRestService;

        string _SearchInput;
        public string SearchInput
        {
            get { return _SearchInput; }
            set
            {
                _SearchInput = value;
                OnPropertyChanged(nameof(SearchInput));
            }
        }

        public SearchViewModel(ISearchRestService searchRestService)
        {
            _searchRestService = searchRestService;
        }

        protected override async Task<List<SearchResultItemViewModel>> LoadItemsAsync()
        {
            // Sends the raw backing field, which is still null if SearchInput was never set.
            var searchResults = await _searchRestService.Search(_SearchInput);

            // A cold task is built here, started below and awaited to produce the wrapped result
            // list.
            Task<List<SearchResultItemViewModel>> task = new Task<List<SearchResultItemViewModel>>(() =>
            {
                List<SearchResultItemViewModel> resultViewModels = new List<SearchResultItemViewModel>();
                searchResults.ForEach((item) => {
                    resultViewModels.Add(new SearchResultItemViewModel() { ResultItem = item });
                });
                return resultViewModels;
            });

            task.Start();

            return await task;
        }
    }
}
