/*
 * Help page shown modally: logs an open event, shows the info email address in two labels, and
 * lets the user close it or start an email to that address.
 */
using QualaFen.Portable.Infrastructure.Services.Net;
using Microsoft.AppCenter.Analytics;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : ContentPage
    {
        public HelpPage()
        {
            // Logged before InitializeComponent, so the event is recorded even if loading the XAML
            // throws.
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "HelpPage" } });

            InitializeComponent();
            this.appInfoEmailAddress.Text = UrlResources.INFO_EMAIL_ADDRESS;
            this.productsInfoEmailAddress.Text = UrlResources.INFO_EMAIL_ADDRESS;
        }

        private async void CloseHelpView_Clicked(object sender, EventArgs e)
        {
            // Pops the top modal page, so this page must have been pushed modally.
            await Navigation.PopModalAsync();
        }

        private void TapGestureRecognizer_OpenEmailApp(object sender, EventArgs e)
        {

            // The mailto scheme hands the address to the device's mail app.
            Device.OpenUri(new Uri("mailto:" + UrlResources.INFO_EMAIL_ADDRESS));

        }
    }
}
