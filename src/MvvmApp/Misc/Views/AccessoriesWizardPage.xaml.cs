/*
 * Searches accessories through a view model that is backed by a REST service and bound as the
 * page's binding context. Typing refreshes or clears the results. Tapping a result hands
 * navigation to that item. CleanupPage removes the handler that the constructor attaches.
 */
using System;
using System.Net.Http;
using QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories;
using QualaFen.Portable.Infrastructure.Services;
using QualaFen.Portable.Infrastructure.Services.Net;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccessoriesWizardPage : ContentPage, IPageLifetime
	{
		/// <summary>
		/// Text must be longer than this, so searching starts at the third character.
		/// </summary>
		public static readonly int SEARCH_INPUT_THRESHHOLD = 2;

		SearchViewModel ViewModel { get; }

		public AccessoriesWizardPage()
		{
            Analytics.TrackEvent("Open Page", new System.Collections.Generic.Dictionary<string, string> { {"page",  "AccessoriesWizardPage"} });
            ViewModel = new SearchViewModel(new AccessoriesRestService());
			BindingContext = ViewModel;

			InitializeComponent();
			// This subscription stays until CleanupPage runs.
			SearchInput.TextChanged += SearchInput_TextChanged;
			accessoriesImage.Source = ImageSource.FromUri(new Uri(UrlResources.IMAGE_ACCESSORIES_URL));
		}

		public void CleanupPage()
		{
			SearchInput.TextChanged -= SearchInput_TextChanged;
		}

		async void SearchInput_TextChanged(object sender, TextChangedEventArgs e)
		{
			SearchInput.Focus();
			// For example, "abc" (length 3 > 2) refreshes the items, while "ab" clears them and
			// shows the description again.
			if (e.NewTextValue.Length > SEARCH_INPUT_THRESHHOLD)
			{
				await ViewModel.RefreshItems();
				AccessoryWizardTopDescription.IsVisible = false;
			}
			else
			{
				ViewModel.Items.Clear();
				AccessoryWizardTopDescription.IsVisible = true;
			}
		}

		async void SearchResultList_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (e.Item == null)
			{
				return;
			}

			await (e.Item as SearchResultItemViewModel).GoToResult();
		}

		void ClearSearchInput_Clicked(object sender, EventArgs e)
		{
			// Setting Text raises TextChanged, which clears the results and restores the
			// description.
			SearchInput.Text = "";
		}
	}
}
