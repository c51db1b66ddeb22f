/*
 * Code-behind for the cart screen: it keeps the cart view model as its binding context and handles
 * two button taps, one opening a distributor-selection popup and one sending the cart to the
 * signed-in user. Both handlers first pass a sign-in check that redirects to the login page
 * instead of acting. Each handler keeps a starting flag so that a repeated tap is ignored while
 * its work is still in progress. The distributor popup is built once and reused, while the
 * send-to-me path builds its use cases on each tap and shows an alert with the outcome.
 */
using QualaFen.Portable.Infrastructure.AppPropertiesDataAccess.Repositories;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.Views;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.MvvmApp.Shopping.ViewModel;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Shopping.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CartPage : ContentPage
	{
        private readonly CartViewModel _cartViewModel;
        /// <summary>
        /// Created on the first distributor tap and reused afterwards, so the same view model
        /// instance backs every opening.
        /// </summary>
        private SendCartToDistributorPopupPage _sendCartToDistributorPopupPage;
        /// <summary>
        /// True while a distributor popup push is in progress; a tap in that window returns without
        /// pushing again.
        /// </summary>
        private bool _sendCartToDistributorPopupPageStarting;
        private PopupPage _sendCartToMePopupPage;
        /// <summary>
        /// Stays set across both the network send and the popup push for the send-to-me tap.
        /// </summary>
        private bool _sendCartToMePopupPageStarting;

        public CartPage(CartViewModel cartViewModel)
		{
			InitializeComponent();
		    BindingContext = _cartViewModel = cartViewModel;
        }

        private void InitializeSendCartToDistributorPopupPage()
        {
            // One DistributorRestService instance serves as the gateway for both use cases, and
            // emptying the cart uses the app-wide App.EmptyCartUseCase.
            var cartItemRepository = new CartItemRepository(new Context());
            ApplicationLogic.Gateway.IDistributorGateway distributorRestService = new DistributorRestService();
            var getDistributorsUseCase = new ApplicationLogic.UseCases.CartProcess.GetDistributor.GetDistributorsUseCase(distributorRestService);
            var sendCartToDistributorsUseCase = new ApplicationLogic.UseCases.CartProcess.SendCartToDistributors.SendCartToDistributorsUseCase(cartItemRepository, distributorRestService);
            var sendCartToDistributorViewModel = new SendCartToDistributorViewModel(getDistributorsUseCase, App.EmptyCartUseCase, sendCartToDistributorsUseCase);
            _sendCartToDistributorPopupPage = new SendCartToDistributorPopupPage(sendCartToDistributorViewModel);
        }

        private async Task<PopupPage> SendCartToMe()
        {
            try
            {
                var cartItemRepository = new CartItemRepository(new Context());
                ApplicationLogic.Gateway.ICartGateway sendCartRestService = new SendCartRestService();
                var emptyCartUseCase = App.EmptyCartUseCase;
                var sendCartToMeUseCase = new ApplicationLogic.UseCases.CartProcess.SendCartToMe.SendCartToMeUseCase(cartItemRepository, sendCartRestService);
                // The cart is emptied only after the send completes without throwing. If either
                // step throws, the catch returns the connection-error alert instead, so the caller
                // gets a page to show in both cases.
                await sendCartToMeUseCase.ExecuteAsync();
                await emptyCartUseCase.ExecuteAsync();
                return new AlertPopupPage(ApplicationResources.SEND_CART_TO_ME_HEADER, ApplicationResources.SEND_CART_TO_ME_BODY);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Could not send cart");
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                return new AlertPopupPage(ApplicationResources.ALERTS_CONNECTION_ERROR, ApplicationResources.ALERTS_CONNECTION_ERROR_MESSAGE);
            }
        }

        private async void RequestDistributor_Clicked(object sender, EventArgs e)
        {
            if (IsUserLoggedIn())
            {
                if (_sendCartToDistributorPopupPage == null)
                {
                    InitializeSendCartToDistributorPopupPage();
                }

                // This check comes after lazy creation, so the first tap both builds and pushes
                // the page.
                if (_sendCartToDistributorPopupPageStarting)
                {
                    return;
                }
                else
                {
                    _sendCartToDistributorPopupPageStarting = true;
                }

                await Navigation.PushPopupAsync(_sendCartToDistributorPopupPage);
                _sendCartToDistributorPopupPageStarting = false;
            }
        }

        private async void SendToMe_Clicked(object sender, EventArgs e)
        {
            if (IsUserLoggedIn())
            {
                if (_sendCartToMePopupPageStarting)
                {
                    return;
                }

                _sendCartToMePopupPageStarting = true;
                // The send finishes before anything is shown, so the popup reports its result.
                _sendCartToMePopupPage = await SendCartToMe();
                await Navigation.PushPopupAsync(_sendCartToMePopupPage, true);
                _sendCartToMePopupPageStarting = false;
            }
        }

        private bool IsUserLoggedIn()
        {
            // When the user is signed out, this pushes the login page without awaiting it and
            // returns false, so callers skip their action.
            if (!((App)App.Current).LoginState.UserSignedIn)
            {
                Navigation.PushAsync(new LoginPage());
            }
            else
            {
                return true;
            }

            return false;
        }
    }
}
