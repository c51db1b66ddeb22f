/*
 * Shows one event's details: each constructor logs a page-open analytics event and builds the XAML
 * UI, and the id overload then binds the view model and starts loading that event.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.AppCenter.Analytics;

using QualaFen.Portable.MvvmApp.Misc.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class EventDetailsPage : ContentPage
	{
		EventDetailsViewModel eventDetailsViewModel = new EventDetailsViewModel ();
		Task Initializing { get; }

		public EventDetailsPage ()
		{
			Analytics.TrackEvent ("Open Page", new Dictionary<string, string> () { { "page", "EventPage" } });

			InitializeComponent ();
		}

		public EventDetailsPage (int eventId) : this ()
		{
			BindingContext = eventDetailsViewModel;

			// The load is not awaited, so the page appears while the details are still loading.
			Initializing = eventDetailsViewModel.LoadEventDetails (eventId);
		}
	}
}
