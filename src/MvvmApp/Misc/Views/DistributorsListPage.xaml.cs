/*
 * Code-behind for a modal distributors page: the constructor records an analytics event, creates
 * the view model, starts its distributor load and binds it as the page's context, and the close
 * button handler dismisses the page.
 */
using System;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DistributorsListPage : ContentPage
    {
        private DistributorListViewModel _distributorListViewModel;
        
        public DistributorsListPage ()
        {
            // Track open page
            Analytics.TrackEvent("Open Page", new System.Collections.Generic.Dictionary<string, string> { { "page", "DistributorsListPage" } });
                
			InitializeComponent ();

	        _distributorListViewModel = new DistributorListViewModel();
            _distributorListViewModel.GetDistributorsAsync();
	        BindingContext = _distributorListViewModel;



		}
           
        async void closeDistributorsView_Clicked(object sender, EventArgs e) 
        {
            // Removes the top page from the modal stack, so this page must have been pushed
            // modally.
            await Navigation.PopModalAsync();
        }
    }

}
