/*
 * Sets up the app when it is constructed: it creates the REST services, builds every cart use case
 * around one shared CartItemRepository, and wires them into a single cart view model and page.
 * These objects, the REST services and the screen metrics are exposed through static properties,
 * so they can only be used after the App constructor has run. The root is a navigation page with
 * Dashboard at the bottom, and the menu handlers push further pages onto it. OnStart restores the
 * stored account into AuthenticationState and LoginState, and logout removes it. Silent push
 * notifications that carry a deep link are turned into navigation.
 */
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Auth;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.Infrastructure.Services.Auth;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Misc.Models;
using System.Collections.Generic;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.MvvmApp.Core;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Push;
using QualaFen.Portable.Infrastructure.AppPropertiesDataAccess.Repositories;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.AddCartItem;
using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToMe;
using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToDistributors;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.DecreaseAmountOfCartItem;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.IncreaseAmountOfCartItem;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.GetCartContent;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.RemoveCartItem;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.EmptyCartUseCase;
using QualaFen.Portable.MvvmApp.Shopping.ViewModel;
using QualaFen.Portable.MvvmApp.Shopping.Views;

namespace QualaFen.Portable
{
    public partial class App : Application
    { 
        /// <summary>
        /// Key under which the signed-in account is saved in the platform account store; OnStart
        /// and logout must use the same value, or the stored account is not found or not removed.
        /// </summary>
        private const string AccountServiceId = "TEAM_ID_PLACEHOLDER.example.mobileapp";

        /// <summary>
        /// Static so other pages can reach the cart without the App instance; assigned once in the
        /// constructor and null before it runs.
        /// </summary>
        public static IAddCartItemUseCase AddCartItemUseCase { get; private set; }
        public static IEmptyCartUseCase EmptyCartUseCase { get; private set; }
        
        /// <summary>
        /// One shared cart page and view model, so the cart view is reused rather than rebuilt on
        /// each visit.
        /// </summary>
        public static CartPage CartPage { get; private set; }
        public static CartViewModel CartViewModel { get; private set; }

        /// <summary>
        /// Per-instance flag holder; OnStart and the logout handler update UserSignedIn.
        /// </summary>
        public LoginState LoginState { get; set; }

        public static HighlightRestService HighlightManager { get; private set; }
        public static PlatformRestService PlatformManager { get; private set; }
        public static WizardRestService PlatformWizardManager { get; private set; }

        /// <summary>
        /// Settable screen metrics; nothing in this class assigns or reads them.
        /// </summary>
        public static double ScreenHeight { get; set; }
        public static double ScreenImageHeightRatio1610 { get; set; }
        public static double ScreenImageHeightRatio43 { get; set; }
        public static double ScreenWidth { get; set; }
        public static double NavBarHeight { get; set; }
        public static double ScreenWidthMinus60 { get; set; }
        public App()
        {
            Console.WriteLine("Application Lifecycle - App Constructor");

            InitializeComponent();
            // Runs before any page is built, so ApplicationResources strings resolve in the device
            // culture.
            SetupLocalization();

            LoginState = new LoginState();
            HighlightManager = new HighlightRestService();
            PlatformManager = new PlatformRestService();
            PlatformWizardManager = new WizardRestService();
            
            // Every cart use case gets this same repository instance, several of them twice in two
            // constructor roles, so they all read and write one cart store.
            var cartRepository = new CartItemRepository(new Context());
            var sendCartService = new SendCartRestService();
            var distributorsService = new DistributorRestService();

            #region Dependency Injection UseCases
            AddCartItemUseCase = new AddCartItemUseCase(cartRepository, cartRepository);
            var sendCartToMeUseCase = new SendCartToMeUseCase(cartRepository,sendCartService);
            SendCartToDistributorsUseCase sendCartToDistributorsUseCase = new SendCartToDistributorsUseCase(cartRepository, distributorsService);
            var decraseAmountOfCartItemUseCase = new DecreaseAmountOfCartItemByOneUseCase(cartRepository, cartRepository);
            var increaseAmountOfCartItemUseCase = new IncreaseAmountOfCartItemByOneUseCase(cartRepository, cartRepository);
            var getCartContentUseCase = new GetCartContentUseCase(cartRepository);
            var removeCartItemUseCase = new RemoveCartItemUseCase(cartRepository, cartRepository);
            EmptyCartUseCase = new EmptyCartUseCase(cartRepository);

            #endregion

            // Receives the same AddCartItemUseCase and EmptyCartUseCase objects that are exposed
            // statically, so changes made through either path reach the same cart.
            CartViewModel = new CartViewModel(getCartContentUseCase, increaseAmountOfCartItemUseCase, decraseAmountOfCartItemUseCase, removeCartItemUseCase, AddCartItemUseCase, sendCartToMeUseCase, EmptyCartUseCase);
            CartPage = new CartPage(CartViewModel);

            // Dashboard is the root of the stack; ShowLoginPage relies on it staying first.
            MainPage = new CustomNavigationPage(new Dashboard());

            // Must come before AppCenter.Start, because SetupPushHandler only attaches its handler
            // while AppCenter.Configured is still false.
            SetupPushHandler();

            AppCenter.Start("ios={ios-app-secret};android={android-app-secret};", typeof(Crashes), typeof(Analytics), typeof(Push));

            Console.WriteLine("Application Lifecycle - App Constructor Finished");
        }
        #region back Button
        /// <summary>
        /// Pops the top page of the main navigation stack.
        /// </summary>
        protected async void OnBackButtonPressed(object sender, EventArgs e)
        {
            await MainPage.Navigation.PopAsync();
        }
        #endregion

        #region App Lifecycle-Management

        protected override void OnResume()
        {
            base.OnResume();
            Console.WriteLine("Application Lifecycle - Resuming Application");

            // The null-conditional yields a null ContactID when no identity is set.
            var properties = new Dictionary<string, string>
            {
                {"ContactID", AuthenticationState.Identity?.UserId}
            };
            Analytics.TrackEvent("Session", properties);
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            Console.WriteLine("Application Lifecycle - App going to Sleep");
        }

        protected override void OnStart()
        {
            base.OnStart();
            Console.WriteLine("Application Lifecycle - Stating Application");

            // Takes the first account saved under AccountServiceId, or null when none is stored.
            AuthenticationState.Account =
            AccountStoreFactory.Create().FindAccountsForService(AccountServiceId).FirstOrDefault();

            // Signed-in status depends only on whether a stored account exists; no token check
            // happens here.
            LoginState.UserSignedIn = (AuthenticationState.Account != null);

            Console.WriteLine("Application Lifecycle - Finished Startup Application");

        }

        #endregion
        async void LogoutButton_ClickedAsync(object sender, EventArgs e)
        {
            // In-memory state is cleared before the stored account is deleted, so the next OnStart
            // finds nothing, and the login page opens last.
            AccountStore accountStore = AccountStoreFactory.Create();
            var storedAccount = accountStore.FindAccountsForService(AccountServiceId).FirstOrDefault();
            AuthenticationState.Account = null;
            LoginState.UserSignedIn = false;
            if (storedAccount != null)
                await accountStore.DeleteAsync(storedAccount, AccountServiceId);
            ShowLoginPage();
        }

        async void LoginButton_ClickedAsync(object sender, EventArgs e)
        {
            ShowLoginPage();
        }

        async void ShowLoginPage()
        {
            // The casts assume MainPage is a NavigationPage whose root is Dashboard, as set in the
            // constructor; the burger menu is closed first so it is not left open under the login
            // page.
            INavigation navigation = (MainPage as NavigationPage).Navigation;
            (navigation.NavigationStack.First() as Dashboard).CloseBurgerMenu();
            await navigation.PushAsync(new LoginPage());
        }

        void SetupLocalization()
        {
            // Log debug info regarding embedded ressources
            Console.WriteLine("========== resource debug info ==========");
            foreach (var c in typeof(App).GetTypeInfo().Assembly.GetManifestResourceNames())
            { }
            Console.WriteLine("=========================================");


            // Setting localization
            // https://docs.microsoft.com/en-us/xamarin/xamarin-forms/app-fundamentals/localization
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                var ci = DependencyService.Get<MvvmApp.Localization.ILocalize>().GetCurrentCultureInfo();
                ApplicationResources.Culture = ci;
                DependencyService.Get<MvvmApp.Localization.ILocalize>().SetLocale(ci);
            }
        }
        void SetupPushHandler()
        {
            // Setup Push Handling
            if (!AppCenter.Configured)
            {
                Console.WriteLine("Application Lifecycle - Configuring Pushnotification Callback");
                Push.PushNotificationReceived += (sender, e) =>
                {
                    var message = "Push notification received:" +
                        $"\n\tNotification title: {e.Title}" +
                        $"\n\tMessage: {e.Message}";
                    Console.WriteLine("Application Lifecycle - Push Received");
                    // Only silent pushes, with no title and no message but with a deep_link_url
                    // entry, cause navigation; visible notifications only produce the log line
                    // above.
                    if (e.CustomData != null && e.CustomData.ContainsKey("deep_link_url") && e.Title == null && e.Message == null)
                    {
                        try
                        {
                            // A malformed or null URL makes the Uri constructor throw, which the
                            // catch below logs so the handler does not fail.
                            e.CustomData.TryGetValue("deep_link_url", out var deepLinkUrl);
                            var deepLink = new DeepLink
                            {
                                LinkUri = new Uri(deepLinkUrl)
                            };
                            Console.WriteLine("Navigation -  Try navigate from: " + MainPage.Navigation.NavigationStack.Last().Title + " to deeplink "+deepLinkUrl);
                            // The page that DeepLink.GetPage resolves is pushed on top of whatever
                            // page is current.
                            MainPage.Navigation.PushAsync(deepLink.GetPage());
                        }
                        catch (Exception exc)
                        {
                            Console.WriteLine("Push Handler: Unable to navigrate to given deeplink");
                            Console.WriteLine(exc.Message);
                            Console.Write(exc.StackTrace.ToString());
                        }
                    }
                };
            }
        }
        /// <summary>
        /// Turns off the drawer's swipe gestures once it closes; the cast assumes the sender is a
        /// RadSideDrawer.
        /// </summary>
        private void SideMenu_DrawerClosing(object sender, EventArgs e)
        {
            (sender as Telerik.XamarinForms.Primitives.RadSideDrawer).AreGesturesEnabled = false;
        }

        async void DistributorsButton_ClickedAsync(object sender, EventArgs e)
        {
            // Opened modally with a localized title.
            await MainPage.Navigation.PushModalAsync(new DistributorsListPage { Title = ApplicationResources.NAV_DISTRIBUTORS });
        }

        async void HelpButton_ClickedAsync(object sender, EventArgs e)
        {
            await MainPage.Navigation.PushModalAsync(new HelpPage { Title = ApplicationResources.NAV_HELP });
        }

        void PrivacyPolicyButton_ClickedAsync(object sender, EventArgs e)
        {
            // Device.OpenUri hands the link to the system's handler and does not show it inside
            // the app.
            Device.OpenUri(new Uri(UrlResources.PRIVACY_POLICY_URL));
        }
        void ImprintButton_ClickedAsync(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(UrlResources.IMPRINT_URL));
        }



        async void SettingsButton_ClickedAsync(object sender, EventArgs e)
        {
            // Pushed non-modally, so normal back navigation returns from it.
            await MainPage.Navigation.PushAsync(new SettingsPage { Title = ApplicationResources.NAV_SETTINGS });
        }
    }
}
