/*
 * Runs an OAuth2 sign-in from a page. The login button creates an authenticator, records it in the
 * shared AuthenticationState, subscribes the completion and error handlers, and hands it to a
 * presenter that shows the login UI. Each handler first unsubscribes both handlers from that
 * authenticator. On success the account is placed in AuthenticationState, the app is marked signed
 * in, the account is saved to the account store, and navigation pops. On failure a localized alert
 * is shown.
 */
using QualaFen.Portable.Infrastructure.Services.Auth;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Created in the constructor and used only after a successful sign-in to persist the
        /// account.
        /// </summary>
        AccountStore _Store;

        public LoginPage()
        {
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "LoginPage" } });
            InitializeComponent();
            _Store = AccountStoreFactory.Create();
        }


        public async void OnAuthCompleted(object sender, AuthenticatorCompletedEventArgs eventArgs)
        {
            // Only an OAuth2Authenticator sender is unsubscribed; any other sender goes straight
            // to the result check.
            if (sender is OAuth2Authenticator authenticator)
            {
                authenticator.Completed -= OnAuthCompleted;
                authenticator.Error -= OnAuthError;
            }

            if (eventArgs.IsAuthenticated)
            {
                // The attempt is finished, so the pending authenticator is cleared and the
                // returned account becomes the signed-in record.
                AuthenticationState.Authenticator = null;
                AuthenticationState.Account = eventArgs.Account;

                ((App)Application.Current).LoginState.UserSignedIn = true;

                // Identity may be null, in which case ContactID is sent as null.
                Analytics.TrackEvent("Signed In", new Dictionary<string, string> { { "ContactID", AuthenticationState.Identity?.UserId } });

                try
                {
                    // A failed save is swallowed, so a signed-in user still leaves the page.
                    await _Store.SaveAsync(AuthenticationState.Account, "TEAM_ID_PLACEHOLDER.example.mobileapp");
                }
                catch (Exception)
                {
                }

                Page last = await Navigation.PopAsync();
                Navigation.RemovePage(last);
            }
            else
            {
                await DisplayLoginError();
            }
        }

        private Task DisplayLoginError()
        {
            return DisplayAlert(
               Localization.ApplicationResources.ALERTS_LOGIN_ERROR,
               Localization.ApplicationResources.ALERTS_LOGIN_ERROR_MESSAGE,
               Localization.ApplicationResources.OK);
        }

        private void loginButton_Clicked(object sender, EventArgs e)
        {

            var authenticator = AuthenticatorFactory.CreateOAuth2Authenticator();

            // Kept in shared state until completion clears it on success or the error handler
            // clears it.
            AuthenticationState.Authenticator = authenticator;

            // Subscribed before Login so no result raised during the presenter's flow is missed.
            authenticator.Completed += OnAuthCompleted;
            authenticator.Error += OnAuthError;

            var presenter = new OAuthLoginPresenter();
            presenter.Login(authenticator);


        }

        private async void OnAuthError(object sender, AuthenticatorErrorEventArgs e)
        {
            if (sender is OAuth2Authenticator authenticator)
            {
                authenticator.Completed -= OnAuthCompleted;
                authenticator.Error -= OnAuthError;
                AuthenticationState.Authenticator = null;
            }

            await DisplayLoginError();
        }

        private void requestNewAccountButton_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://www.partner-portal.example/users/confirmation/new"));
        }

        private async void backToAppdButton_Clicked(object sender, EventArgs e)
        {
            // Pops through the application's main page navigation rather than this page's own
            // Navigation.
            await Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
