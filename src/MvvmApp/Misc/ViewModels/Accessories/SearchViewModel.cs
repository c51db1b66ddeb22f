/*
 * Runs a text search through an injected ISearchRestService and wraps every result in a
 * SearchResultItemViewModel for the list. Changing SearchInput only stores the text and raises a
 * change; the results change only when the base list view model next calls LoadItemsAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories
{
    public class SearchViewModel : BaseListViewModel<SearchResultItemViewModel>
    {
        private readonly ISearchRestService _searchRestService;
        private string _SearchInput;

        public SearchViewModel(ISearchRestService searchRestService)
        {
            this._searchRestService = searchRestService;
        }

        public string SearchInput
        {
            get { return this._SearchInput; }
            set
            {
                this._SearchInput = value;
                this.OnPropertyChanged("SearchInput");
            }
        }

        protected override async Task<List<SearchResultItemViewModel>> LoadItemsAsync()
        {
            // Passes the current input unchanged, with no trimming or empty check in this method.
            List<SearchResultItem> searchResults = await this._searchRestService.Search(this._SearchInput);

            // Builds the wrappers inside a separately started task and awaits it. Setting
            // ResultItem in each initializer raises that item's change notifications, and an empty
            // result gives an empty list.
            Task<List<SearchResultItemViewModel>> t = new Task<List<SearchResultItemViewModel>>(
                () =>
                {
                    List<SearchResultItemViewModel> resultViewModels = new List<SearchResultItemViewModel>();
                    searchResults.ForEach((SearchResultItem item) =>
                    {
                        resultViewModels.Add(new SearchResultItemViewModel
                        {
                            ResultItem = item,
                        });
                    });
                    return resultViewModels;
                });

            t.Start();

            return await t;

        }
    }
}
