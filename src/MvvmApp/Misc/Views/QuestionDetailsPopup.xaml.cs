using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    // Xaml Guide: https://docs.microsoft.com/en-us/xamarin/xamarin-forms/xaml/
    // Can be compiled - should be compiled: https://docs.microsoft.com/en-us/xamarin/xamarin-forms/xaml/xaml-basics/xaml-compilation?tabs=vswin

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionDetailsPopup : ContentPage
    {
        /// <summary>
        /// Guards against a second tap popping a second modal page while the first pop is still
        /// running.
        /// </summary>
        private bool _QuestionDetailPopupIsClosing = false;

        // A Task is a task item that will be run on the Main Thread
        // In our case we want to manipulate the PageTemplate, which should only be done on the Main Thread.
        public Task Initializing { get; set; }

        /// <summary>
        /// Write-only properties that forward straight to controls; they need InitializeComponent
        /// to have run first.
        /// </summary>
        public ImageSource ImageSource
        {
            set { this.image.Source = value; }
        }

        public HtmlWebViewSource PopupLongDesc
        {
            set { this.longDescriptionWebView.Source = value; }
        }

        public string PopupTitle
        {
            set { this.title.Text = value; }
        }


        /// <summary>
        /// Application.Current.MainPage must be set when this runs, since its height is read below.
        /// </summary>
        public QuestionDetailsPopup(string title, ImageSource image, HtmlWebViewSource htmlWebViewSource)
        {
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "QuestionDetailsPopup" } });
            InitializeComponent();

            this.PopupTitle = title;
            this.ImageSource = image;
            // If MainPage has not been laid out yet, its height is typically -1, so the request
            // becomes negative.
            this.PopupLongDesc = htmlWebViewSource;

            // Adjust height request to 80% of the MainPage height. IMO this looks better than if the WebView gets too big.
            this.longDescriptionWebView.HeightRequest = Application.Current.MainPage.Height * 0.8;
        }

        /// <summary>
        /// Async void because it is an event handler; an exception from PopModalAsync is not caught
        /// here.
        /// </summary>
        private async void TapGestureRecognizer_TappedAsync(object sender, System.EventArgs e)
        {
            // closing
            if (_QuestionDetailPopupIsClosing)
            {
                // do nothing
                return;
            }

            _QuestionDetailPopupIsClosing = true;

            await Navigation.PopModalAsync();

            // The flag is reset only when the pop succeeds; if it throws, later taps are ignored.
            _QuestionDetailPopupIsClosing = false;
        }

    }
}
