/*
 * Shows a platform list bound to the supplied view model: construction logs an "Open Page"
 * analytics event, builds the XAML, sets the binding context and starts the item refresh, while an
 * item callback opens that item's details page.
 */
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlatformListPage : ContentPage
	{
		/// <summary>
		/// Holds the task from RefreshItems, which the constructor starts but does not await.
		/// </summary>
		private Task Initializing;

        public PlatformListPage (PlatformListViewModel listViewModel)
		{
            Analytics.TrackEvent("Open Page", new Dictionary<string, string>
            {
                {"page", "PlatformListPage"}
            });
            InitializeComponent ();
            this.BindingContext = listViewModel;
            // Runs after BindingContext is set so IsBusy and Items changes reach the bindings while
            // loading.
            this.Initializing = listViewModel.RefreshItems();
        }

        async void PlatformListViewMobile_OpenDetailsClicked(PlatformListItem item)
        {
            // A null item is ignored, so nothing is pushed onto the navigation stack.
            if (item != null)
            {
                var newPage = new PlatformDetailsPage(new PlatformDetailsViewModel(item));
                await Navigation.PushAsync(newPage);
            }
        }
	}
}
