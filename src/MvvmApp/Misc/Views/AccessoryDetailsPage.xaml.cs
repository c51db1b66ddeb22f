/*
 * Shows accessory details by logging an analytics event on open, binding to the supplied view
 * model and starting its data refresh, then runs a tapped compatible-platform item's open-details
 * command.
 */
using QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccessoryDetailsPage : ContentPage
	{
		public AccessoryDetailsViewModel ViewModel { get; }
		private Task Initializing { get; }

		public AccessoryDetailsPage(AccessoryDetailsViewModel viewModel)
		{
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "AccessoryDetailsPage" } });

            InitializeComponent();

			ViewModel = viewModel;
			BindingContext = viewModel;

			// The refresh task is kept but not awaited, so construction finishes and the page can
			// appear before data arrives.
			Initializing = ViewModel.RefreshModelData();
		}

		void CompatiblePlatformsList_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (e.Item == null)
			{
				return;
			}

			var item = e.Item as PlatformListItemViewModel;
			var command = item.OpenDetailsCommand;
			// The command runs only when it reports it can execute with a null parameter.
			if (command.CanExecute(null))
			{
				command.Execute(null);
			}
		}
	}
}
