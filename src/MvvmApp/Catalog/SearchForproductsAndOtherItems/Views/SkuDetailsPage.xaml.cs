/*
 * Shows one SKU's details: the constructor logs two analytics events, builds the XAML layout, then
 * binds the page to the supplied view model and titles it from that model's PageTitle.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.ViewModels;

using Microsoft.AppCenter.Analytics;

namespace QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class SkuDetailsPage : ContentPage
	{
		readonly SkuDetailsViewModel _skuDetailsViewModel;

		public SkuDetailsPage(SkuDetailsViewModel viewModel)
		{
			Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "SkuDetailsPage" }});
			// Reads viewModel.PageTitle, so a null view model throws here, before
			// InitializeComponent runs.
			Analytics.TrackEvent("Show Sku", new Dictionary<string, string> { { "sku", viewModel.PageTitle }});

			InitializeComponent();

			_skuDetailsViewModel = viewModel;

			BindingContext = _skuDetailsViewModel;
			Title = viewModel.PageTitle;

		}

		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
		}
	}
}
