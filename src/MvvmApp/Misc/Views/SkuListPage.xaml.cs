/*
 * Shows a list of SKUs bound to a SkuListViewModel, logs analytics events on opening, and starts
 * refreshing items once the page is built. Tapping an item opens a modal details page for that
 * item's Id.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QualaFen.Portable.MvvmApp.Misc.ViewModels;
namespace QualaFen.Portable.MvvmApp.Misc.Views

{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SkuListPage : ContentPage
	{
        SkuListViewModel _ViewModel;
		/// <summary>
		/// The parameterless constructor delegates with a fresh view model.
		/// </summary>
		public SkuListPage() : this(new SkuListViewModel())
        {
        }

        public SkuListPage(SkuListViewModel viewModel)
        {
            Analytics.TrackEvent("Open Page", new Dictionary<string, string>()
            {
                {"page", "SkuListPage" }
            });
            // The view model's PageTitle is reported as the platform name.
            Analytics.TrackEvent("Show Sku for Platform", new Dictionary<string, string>()
            {
                {"platform name", viewModel.PageTitle }
            });
            InitializeComponent();
            _ViewModel = viewModel;
            BindingContext = viewModel;
            SetupPage();
        }

        async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                var viewModel = new SkuDetailsViewModel((e.Item as SkuListItemViewModel).Id);
                // The details page gets its own view model, built only from the tapped item's Id.
                await Navigation.PushModalAsync(new SkuDetailsPage(viewModel));
            }
        }

        /// <summary>
        /// Because this is async void, the constructor does not wait for the refresh, and items
        /// arrive after construction returns.
        /// </summary>
        async void SetupPage()
        {
            await _ViewModel.RefreshItems();
        }
    }
}
