/*
 * Lists technology categories and opens one when its command runs. TechCategoryListViewModel loads
 * every category through the technology REST service and wraps each in an item view model. That
 * item's command pushes a TechnologyDetailsPage built from the category's id and name. A null
 * service result gives an empty list plus the connection error.
 */
using Xamarin.Forms;

using System.Collections.Generic;
using System.Threading.Tasks;


using QualaFen.Portable.Infrastructure.Services.Net;



using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.Technologies;

using QualaFen.Portable.MvvmApp.Misc.Views;

using QualaFen.Portable.MvvmApp.Core.ViewModels;


namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{

    public class TechCategoryListItemViewModel : BaseViewModel
    {

        #region Properties and commands

        public Command OpenCategoryDetailsCommand { get; }

        public CategoryDetails Item { get; }

        #endregion

        public TechCategoryListItemViewModel(CategoryDetails item)
        {
            this.Item = item;
            // Created once per item; executing it calls OpenCategoryDetails with no parameter.
            this.OpenCategoryDetailsCommand = new Command(this.OpenCategoryDetails);
        }

        /// <summary>
        /// Declared async void because Command takes a plain Action, so the caller does not await
        /// it and exceptions from the push never reach the caller.
        /// </summary>
        private async void OpenCategoryDetails()
        {
           await Navigation.PushAsync(new TechnologyDetailsPage(new TechDetailsListViewModel(Item.Id, Item.Name)));
        }
	}

    public class TechCategoryListViewModel : BaseListViewModel<TechCategoryListItemViewModel>
    {
        private readonly TechnologyRestService techStore = new TechnologyRestService();

        public TechCategoryListViewModel() 
        {
        
        }

        protected override async Task<List<TechCategoryListItemViewModel>> LoadItemsAsync()
        {
            var apiResult = await this.techStore.GetCategoriesAsync();
			var items = new List<TechCategoryListItemViewModel>();
            // A null result means the request failed: the list stays empty and the connection
            // error is shown.
            if (apiResult == null)
            {
                await DisplayConnectionError();
                return items;
            }
            // Keeps the service's order; unlike the SKU list, no sort is applied.
            apiResult.Items.ForEach(item =>
            {
                items.Add(new TechCategoryListItemViewModel(item));
            });

            return items;
        }
    }
}
