/*
 * Holds a list of items for binding and refills it from the subclass's LoadItemsAsync, either
 * through LoadItemsCommand or a direct RefreshItems call, while IsBusy keeps two refreshes from
 * overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Core.ViewModels
{
    public abstract class BaseListViewModel<T> : BaseViewModel
    {
        public event Action ItemsLoaded;

        public ObservableCollection<T> Items { get; set; }
        public Command LoadItemsCommand { get; set; }
        public BaseListViewModel()
        {
            Items = new ObservableCollection<T>();
            LoadItemsCommand = new Command(async () => await RefreshItems(), () => IsBusy == false);
        }

        public async Task RefreshItems()
        {
            // A call made while a load is running returns at once instead of waiting for it.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                var items = await LoadItemsAsync();


                // A null result, or an exception, leaves Items as they were and raises no
                // ItemsLoaded.
                if (items != null)
                {
                    Items.Clear();
                    items.ForEach(item => Items.Add(item));
                    ItemsLoaded?.Invoke();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected abstract Task<List<T>> LoadItemsAsync();
    }
}
