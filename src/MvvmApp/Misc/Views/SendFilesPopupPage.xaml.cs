/*
 * Shows a popup whose fields bind to a SendFileViewModel that loads its defaults before the XAML
 * is built. Cancel closes the popup. OK sends through the view model, and on success replaces the
 * popup with an alert naming the recipient.
 */
using QualaFen.Portable.MvvmApp.Core.Views;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

using LocalizationApplicationResources = QualaFen.Portable.MvvmApp.Localization.ApplicationResources;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFilesPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Shared by both handlers, so further taps are ignored while an awaited call is still
        /// running.
        /// </summary>
        private bool buttonClicked;
        private SendFileViewModel viewModel = new SendFileViewModel();

        public SendFilesPopupPage()
        {
            BindingContext = viewModel;
            viewModel.LoadDefaults();

            InitializeComponent();
        }

        private async void Cancel_Clicked(object sender, System.EventArgs e)
        {
            if (buttonClicked) return;
            buttonClicked = true;

            await PopupNavigation.Instance.PopAsync(true);

            buttonClicked = false;
        }

        private async void Ok_Clicked(object sender, System.EventArgs e)
        {
            if (buttonClicked) return;
            buttonClicked = true;

            // If sending fails, the popup stays open and the flag is cleared, so the user can try
            // again.
            var success = await viewModel.SendAsync();

            if (success)
            {
                await PopupNavigation.Instance.PopAsync(true);

                var title = LocalizationApplicationResources.SEND_FILE_SUCCESS_TITLE;
                // The recipient goes on a new line, in quotes, after the success message.
                var message = LocalizationApplicationResources.SEND_FILE_SUCCESS_MESSAGE + " " + System.Environment.NewLine + " \"" + viewModel.Recipient + "\"";

                await PopupNavigation.Instance.PushAsync(new AlertPopupPage(title, message), true);
            }

            buttonClicked = false;
        }
    }
}
