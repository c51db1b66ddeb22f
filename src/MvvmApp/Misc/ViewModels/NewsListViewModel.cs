using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.Services.Net;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class NewsListViewModel : BaseListViewModel<NewsViewModel>
    {
        public ObservableCollection<NewsViewModel> NewsList { get; set; }

        /// <summary>
        /// True only once loading has finished and the list stayed empty, so the empty message does
        /// not flash while busy. The loaded news are in Items.
        /// </summary>
        public bool NewsListIsEmpty => !IsBusy && Items.Count == 0;

        private readonly NewsRestService newsRestService = new NewsRestService();

        public NewsListViewModel()
        {
            NewsList = new ObservableCollection<NewsViewModel>();
        }

        /// <summary>
        /// Returns an empty list when the service gives null, so the base class never receives
        /// null; the connection error is shown instead.
        /// </summary>
        protected override async Task<List<NewsViewModel>> LoadItemsAsync()
        {
            ResultList<News> resultList = await newsRestService.GetNewsList();

            List<NewsViewModel> items = new List<NewsViewModel>();

            if (resultList != null)
            {
                resultList.Items.ForEach(item => items.Add(new NewsViewModel(item)));
                // Raised here because the empty state depends on both IsBusy and Items, and
                // neither raises NewsListIsEmpty itself.
                OnPropertyChanged("NewsListIsEmpty");
            }
            else
                await DisplayConnectionError();

            return items;
        }
    }
}
