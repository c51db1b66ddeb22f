/*
 * Page that shows details for a view model handed in by the caller. On creation it logs an
 * analytics event, binds the view model, and starts the view model's data refresh. A tap closes
 * the page by popping it from the modal stack.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SkuDetailsPage : ContentPage
    {
        public SkuDetailsPage(SkuDetailsViewModel viewModel)
        {
            Analytics.TrackEvent("Open Page", new Dictionary<string, string>
            {
                { "page", "SkuDetailsPage" }
            });

            InitializeComponent();
            this.BindingContext = viewModel;
            // A constructor cannot await, so the refresh task is kept instead; callers can await
            // Initializing to know when loading ends.
            this.Initializing = viewModel.RefreshModelData();
        }

        public Task Initializing { get; set; }

        private async void TapGestureRecognizer_TappedAsync(object sender, System.EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
