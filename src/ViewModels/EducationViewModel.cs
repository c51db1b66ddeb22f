/*
 * Loads the items for one education category and wraps each in a list-item view model.
 * LoadItemsAsync overrides the base list loader. The string in EducationCategoryFilter picks which
 * service call runs. A null result shows a connection error instead of items.
 * EducationSkuListIsEmpty combines the busy state with the count of EducationSkuItems, which
 * LoadItemsAsync itself never touches.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.ViewModels;
using Xamarin.Auth;
using System.Collections.ObjectModel;

using QualaFen.Portable.Services.Net;
using QualaFen.Portable.MvvmApp.Misc.Models;
namespace QualaFen.Portable.ViewModels
{
    public class EducationViewModel : SkuListViewModel
    {
        EducationRestService educationRestService = new EducationRestService();
        public bool EducationSkuListIsEmpty
        {
            get
            {
                // True only after loading has finished and the collection is empty, so an empty
                // state is not shown while a load is running.
                return !IsBusy && (EducationSkuItems.Count == 0);
            }
        }

        public string EducationCategoryFilter { get; set; }

        public ObservableCollection<SkuListItemViewModel> EducationSkuItems { get; set; }

        public EducationViewModel() : base()
        {
            EducationSkuItems = new ObservableCollection<SkuListItemViewModel>();
        }

        protected async override Task<List<SkuListItemViewModel>> LoadItemsAsync()
        {
            ResultList<SkuListItem> list = null;
            // string.Compare is case-sensitive here, so null, different casing or any other value
            // matches no branch and leaves list null.
            if( string.Compare(EducationCategoryFilter, "PrimarySchoolEducation") == 0)
            {
                list = await educationRestService.GetPrimarySchoolEducationSkuList();
            }
            else if (string.Compare(EducationCategoryFilter, "HighSchoolEducation") == 0)
            {
                list = await educationRestService.GetHighSchoolEducationSkuList();
            }
            else if(string.Compare(EducationCategoryFilter, "UniversityEducation") == 0)
            {
                list = await educationRestService.GetUniversityEducationSkuList();
            }
            else if(string.Compare(EducationCategoryFilter, "Teachers") == 0)
            {
                list = await educationRestService.GetTeachersSkuList();
            }
            var items = new List<SkuListItemViewModel>();
            // An unmatched filter leaves list null too, so it is reported as a connection error;
            // an empty list is returned either way.
            if (list != null)
            {
                // Sorts the service's list in place with the element type's default comparison
                // before the items are wrapped.
                list.Items.Sort();
                list.Items.ForEach((item) => items.Add(new SkuListItemViewModel(item) { ShowPlatformInfo = true}));
            }
            else
                await DisplayConnectionError();
            return items;
        }

    }
}
