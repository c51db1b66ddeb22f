/*
 * Code-behind for the news details page: it reports a page-open event to App Center Analytics and
 * builds the XAML view, and when given a news id it binds the page to its view model and starts
 * loading that item.
 */
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using System.Threading.Tasks;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsDetailsPage : ContentPage
    {
        readonly NewsDetailsViewModel newsDetailsViewModel = new NewsDetailsViewModel();

        public NewsDetailsPage()
        {
            Analytics.TrackEvent("Open Page", new Dictionary <string, string> {
                { "page", "NewsDetailsPage" }
            });

            InitializeComponent();
        }

        public NewsDetailsPage(int newsId) : this()
        {
            BindingContext = newsDetailsViewModel;
            // The load task is kept rather than awaited, so the constructor returns at once while
            // the data arrives in the background.
            Initializing = newsDetailsViewModel.LoadNewsDetails(newsId);
        }

        Task Initializing { get; }
    }
}
