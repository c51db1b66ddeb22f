/*
 * Exercises the side menu of the started app: the drawer behind the toolbar button, sign-in and
 * sign-out, the distributors and help pages, links opened through the host, and the push setting.
 * Entries are found by their localized text and clicked as a user would. Results are read from the
 * navigation and modal stacks, and for alerts and opened links from what the host writes to the
 * console. StartApp(freshData: false) starts another app on the same data to check what persists.
 * Dispose clears the static account and the environment variable so later tests start signed out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Push;
using QualaFen.Portable.Infrastructure.Services;
using QualaFen.Portable.Infrastructure.Services.Auth;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace QualaFen.Portable.Tests
{
    [Collection("server")]
    public class SideMenuTests : IDisposable
    {
        readonly App app;

        public SideMenuTests()
        {
            // Cleared before start so the app comes up signed out.
            AuthenticationState.Account = null;
            app = TestHost.StartApp();
        }

        public void Dispose()
        {
            AuthenticationState.Account = null;
            Environment.SetEnvironmentVariable("QUALAFEN_LOGIN_USER", null);
        }

        static NavigationPage Nav(App app) => (NavigationPage)app.MainPage;

        /// <summary>Taps the menu entry with that text, as a user would.</summary>
        static void Tap(App app, string text) => Ui.Click(Ui.Menu(app).Single(b => b.Text == text));

        [Fact]
        public void BurgerOpensAndClosesTheDrawer()
        {
            var dashboard = (Dashboard)Nav(app).RootPage;
            // The dashboard's only toolbar item is the burger; Activate runs it as a tap would.
            var burger = (IMenuItemController)dashboard.ToolbarItems.Single();
            var drawer = Ui.Drawer(app);

            burger.Activate();
            Assert.True(drawer.IsOpen);
            Assert.True(drawer.AreGesturesEnabled);
            burger.Activate();
            Assert.False(drawer.IsOpen);
            Assert.False(drawer.AreGesturesEnabled);

            // Closed by a swipe or a tap beside it: DrawerClosing turns the gestures off.
            burger.Activate();
            drawer.IsOpen = false;
            Assert.False(drawer.AreGesturesEnabled);

            // Opening the login page closes the drawer.
            burger.Activate();
            Tap(app, ApplicationResources.NAV_LOGIN);
            Assert.False(drawer.IsOpen);
            Assert.False(drawer.AreGesturesEnabled);
            Assert.IsType<LoginPage>(Nav(app).CurrentPage);
        }

        [Fact]
        public void SignInFromTheMenuIsKeptForTheNextStart()
        {
            Assert.Equal(ApplicationResources.NAV_LOGIN, Ui.Menu(app)[0].Text);

            // After sign-in the stack holds only the dashboard, and the first menu entry turns
            // into logout.
            TestHost.SignIn(app, "anna@example.com");

            Assert.True(app.LoginState.UserSignedIn);
            Assert.Equal("anna@example.com", AuthenticationState.Identity.UserId);
            Assert.Equal("anna@example.com", AuthenticationState.Identity.Email);
            Assert.IsType<Dashboard>(Assert.Single(Nav(app).Navigation.NavigationStack));
            Assert.Equal(ApplicationResources.NAV_LOGOUT, Ui.Menu(app)[0].Text);

            // Clearing the in-memory account before restarting means the signed-in state must come
            // from stored data.
            AuthenticationState.Account = null;
            var next = TestHost.StartApp(freshData: false);

            Assert.True(next.LoginState.UserSignedIn);
            Assert.Equal("anna@example.com", AuthenticationState.Identity.Email);
            Assert.Equal(ApplicationResources.NAV_LOGOUT, Ui.Menu(next)[0].Text);
        }

        [Fact]
        public void RefusedSignInShowsTheErrorAndBackLeavesTheUserSignedOut()
        {
            // The host shows the alert and answers it with its button.
            Assert.Contains("alert " + ApplicationResources.ALERTS_LOGIN_ERROR + ": " + ApplicationResources.ALERTS_LOGIN_ERROR_MESSAGE + " [" + ApplicationResources.OK + "]",
                TestHost.ConsoleOutput(() => TestHost.SignIn(app, null)));
            Assert.False(app.LoginState.UserSignedIn);
            Assert.Null(AuthenticationState.Account);

            // Back from the login page leaves only the dashboard, with the login entry still
            // first.
            Ui.Click(Nav(app).CurrentPage.FindByName<Button>("backToDashboardButton"));
            Assert.IsType<Dashboard>(Assert.Single(Nav(app).Navigation.NavigationStack));
            Assert.Equal(ApplicationResources.NAV_LOGIN, Ui.Menu(app)[0].Text);
        }

        [Fact]
        public void SignOutForgetsTheAccountAndShowsTheLoginPage()
        {
            TestHost.SignIn(app, "anna@example.com");

            Tap(app, ApplicationResources.NAV_LOGOUT);

            Assert.Null(AuthenticationState.Account);
            Assert.False(app.LoginState.UserSignedIn);
            Assert.IsType<LoginPage>(Nav(app).CurrentPage);
            // A later start must not restore the account either.
            Assert.False(TestHost.StartApp(freshData: false).LoginState.UserSignedIn);
        }

        [Fact]
        public async Task DistributorsListOpensModallyAndCloses()
        {
            Tap(app, ApplicationResources.NAV_DISTRIBUTORS);

            var page = Assert.IsType<DistributorsListPage>(Assert.Single(Nav(app).Navigation.ModalStack));
            var items = ((DistributorListViewModel)page.BindingContext).DistributorItems;
            // Items load asynchronously; waits for at least three before comparing them.
            await TestHost.Until(() => items.Count >= 3);
            Assert.Equal(new[] { "Vendor North Ltd", "Vendor South Ltd", "Vendor West Ltd" }, items.Select(d => d.Name));
            Assert.Equal("Main Street 1", items[0].Address);
            Assert.Equal("8000 Town A", items[0].ZipAndCity);
            Assert.Equal("Tel. +41 00 000 00 01", items[0].Tel);
            Assert.Equal("https://north.example", items[0].Website);

            // The page's button closes the modal.
            Ui.Click(Ui.Find<Button>(page));
            Assert.Empty(Nav(app).Navigation.ModalStack);
        }

        [Fact]
        public async Task WithTheBackendUnreachableTheDistributorsListStaysEmpty()
        {
            // Saved and restored in finally so later tests use the real backend address.
            var address = RestService.BaseAddress;
            try
            {
                RestService.BaseAddress = "http://127.0.0.1:1/";
                // Off the test's context, which would catch an exception that escapes the load: on the
                // phone such an exception ends the app, here the test run.
                await Task.Run(() => Tap(app, ApplicationResources.NAV_DISTRIBUTORS));
                var page = Assert.IsType<DistributorsListPage>(Assert.Single(Nav(app).Navigation.ModalStack));
                // A fixed wait gives the failed load time to finish; the list must still be empty
                // afterwards.
                await Task.Delay(500);
                Assert.Empty(((DistributorListViewModel)page.BindingContext).DistributorItems);
            }
            finally
            {
                RestService.BaseAddress = address;
            }
        }

        [Fact]
        public void HelpMailAndTheLinksOpenThroughThePlatform()
        {
            Tap(app, ApplicationResources.NAV_HELP);
            var help = Assert.IsType<HelpPage>(Assert.Single(Nav(app).Navigation.ModalStack));
            // The mail row is the grid that carries a gesture recognizer.
            var mail = Ui.Find<Grid>(help, g => g.GestureRecognizers.Count > 0);

            // The host prints "open" and the URI instead of opening it, so the output is compared
            // as text.
            Assert.Equal("open mailto:" + UrlResources.INFO_EMAIL_ADDRESS,
                TestHost.ConsoleOutput(() => Ui.Tap(mail)).Trim());
            Ui.Click(Ui.Find<Button>(help));
            Assert.Empty(Nav(app).Navigation.ModalStack);

            Assert.Contains("open " + UrlResources.PRIVACY_POLICY_URL, TestHost.ConsoleOutput(() => Tap(app, ApplicationResources.NAV_PRIVACY_POLICY)));
            Assert.Contains("open " + UrlResources.IMPRINT_URL, TestHost.ConsoleOutput(() => Tap(app, ApplicationResources.NAV_IMPRINT)));
        }

        [Fact]
        public void PushSwitchIsKeptInTheDataFolderAndTurnsPushOff()
        {
            var received = 0;
            // Counts notifications delivered to subscribers of the static Push event.
            EventHandler<PushNotificationReceivedEventArgs> count = (s, e) => received++;
            Push.PushNotificationReceived += count;
            try
            {
                Tap(app, ApplicationResources.NAV_SETTINGS);
                var box = Assert.IsType<SettingsPage>(Nav(app).CurrentPage).FindByName<RadCheckBox>("checkbox");
                Assert.True(box.IsChecked);
                box.IsChecked = false;

                // The next start reads the settings again from the data folder.
                var next = TestHost.StartApp(freshData: false);
                Tap(next, ApplicationResources.NAV_SETTINGS);
                var settings = Assert.IsType<SettingsPage>(Nav(next).CurrentPage);
                box = settings.FindByName<RadCheckBox>("checkbox");
                Assert.False(box.IsChecked);
                // With the box unchecked, a received push reaches no handler.
                Push.Receive("t", "m", null);
                Assert.Equal(0, received);

                // Tapping the row toggles the box back on, and pushes are delivered again.
                Ui.Tap(settings.FindByName<StackLayout>("Pushnotifications"));
                Assert.True(box.IsChecked);
                Push.Receive("t", "m", null);
                Assert.Equal(1, received);
            }
            finally
            {
                // Unsubscribed in finally because the event is static and would keep counting in
                // other tests.
                Push.PushNotificationReceived -= count;
            }
        }
    }
}
