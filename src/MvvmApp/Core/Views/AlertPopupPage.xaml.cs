using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Core.Views
{
    /// <summary>
    /// A popup with a title, a message and an OK button that closes it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertPopupPage : PopupPage
    {
        public AlertPopupPage(string title, string message)
        {
            InitializeComponent();
            TitleLabel.Text = title;
            MessageLabel.Text = message;
        }

        private async void Ok_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
