/*
 * Drives the app's cart the way a user does, by calling the pages' own event handlers against the
 * test server, and checks cart lines, formatted totals, popups and the posts the server received.
 * Each test starts a fresh app, adds SKUs by tapping rows of a platform's SKU list, then opens the
 * cart from the bottom bar. Sign-in is done by tapping a cart button while signed out and then the
 * LoginPage's button once QUALAFEN_LOGIN_USER is set. Dispose clears that user and the account so
 * the next test starts signed out again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Auth;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.Views;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.MvvmApp.Shopping.ViewModel;
using QualaFen.Portable.MvvmApp.Shopping.Views;
using QualaFen.Portable.Views.Components;
using QualaFen.Server;
using Xamarin.Forms;
using Xunit;

namespace QualaFen.Portable.Tests
{
    /// <summary>The cart jobs as the user reaches them: a SKU row's cart icon, the bottom bar's basket, the cart page's buttons.</summary>
    [Collection("server")]
    public class CartJobTests : IDisposable
    {
        /// <summary>
        /// Field initializers run in text order, so the post count is read before StartApp.
        /// NewPosts skips that many posts, which leaves only the posts made during this test; the
        /// shared "server" collection keeps xUnit from running these tests in parallel.
        /// </summary>
        readonly int postsBefore = ServerApp.Posts.Count;
        readonly App app = TestHost.StartApp();

        public void Dispose()
        {
            // The account and the login user outlive this test instance, and TapSignedIn needs
            // each test to begin signed out so that a LoginPage opens.
            AuthenticationState.Account = null;
            Environment.SetEnvironmentVariable("QUALAFEN_LOGIN_USER", null);
        }

        /// <summary>
        /// Read through App on each use, so after the restart in
        /// CartPageChangesLinesAndIsKeptAcrossARestart it gives the restarted app's cart.
        /// </summary>
        static CartViewModel Cart => App.CartViewModel;
        INavigation Navigation => app.MainPage.Navigation;
        ServerApp.Post[] NewPosts => ServerApp.Posts.Skip(postsBefore).ToArray();

        /// <summary>Opens a platform's SKU list as its details page does and taps the cart icon of the given rows.</summary>
        async Task AddFromSkuList(params int[] rows)
        {
            var list = new SkuListViewModel(1, "Notebook A14");
            var page = new SkuListPage(list);
            await Navigation.PushAsync(page);
            // Platform 1 is expected to list three SKUs; rows are only tapped once they have all
            // loaded.
            await TestHost.Until(() => list.Items.Count == 3);
            foreach (var row in rows)
            {
                var view = Ui.TemplatedRow(page.FindByName<ListView>("skuList"), list.Items[row]);
                // Each tap pushes a page, which is the cart page as SkuRowAddsToTheCart asserts.
                // Waiting for the stack to grow keeps the next tap from running before the
                // previous add has finished.
                var pages = Navigation.NavigationStack.Count;
                Ui.Call(Ui.Find<SkuItemView>(view), "TapGestureRecognizer_AddToShoppingCart");
                await TestHost.Until(() => Navigation.NavigationStack.Count > pages);
            }
        }

        /// <summary>Taps the bottom bar's basket.</summary>
        CartPage OpenCart()
        {
            // The bottom bar is looked up on the page that is on top; after the handler runs, the
            // cart page is the last page on the stack.
            Ui.Call(Ui.Find<BottomNavigationBar>(Navigation.NavigationStack.Last()), "BasketButton_Clicked");
            return (CartPage)Navigation.NavigationStack.Last();
        }

        /// <summary>Taps a cart page button signed out, signs in on the LoginPage that opens, and taps it again.</summary>
        async Task TapSignedIn(CartPage page, string handler)
        {
            Ui.Call(page, handler);
            var login = Assert.IsType<LoginPage>(Navigation.NavigationStack.Last());
            Environment.SetEnvironmentVariable("QUALAFEN_LOGIN_USER", "anna@example.com");
            Ui.Call(login, "loginButton_Clicked");
            // The LoginPage has closed once the cart page is back on top, so the second tap runs
            // signed in.
            await TestHost.Until(() => Navigation.NavigationStack.Last() == page);
            Ui.Call(page, handler);
        }

        async Task<SendCartToDistributorViewModel> OpenDistributorPopup()
        {
            await AddFromSkuList(0, 1);
            await TapSignedIn(OpenCart(), "RequestDistributor_Clicked");
            var choose = (SendCartToDistributorViewModel)(await Ui.ModalShown<SendCartToDistributorPopupPage>(Navigation)).BindingContext;
            // Three distributors are expected; the rows are tapped only after all of them have
            // loaded.
            await TestHost.Until(() => choose.Distributors.Count == 3);
            return choose;
        }

        [Fact]
        public async Task SkuRowAddsToTheCart()
        {
            await AddFromSkuList(0, 0, 1);

            Assert.IsType<CartPage>(Navigation.NavigationStack.Last());
            await TestHost.Until(() => Cart.GetCartContent.Count == 2);
            // Rows 0, 0, 1 give A14-8-256 twice and A14-16-512 once. Sorting by amount,
            // descending, fixes the order of the two lines.
            Assert.Equal(new[] { ("A14-8-256", 2), ("A14-16-512", 1) }, Cart.GetCartContent.Select(i => (i.Sku.ProductNumber, i.Amount)).OrderByDescending(i => i.Amount));
        }

        [Fact]
        public async Task CartPageChangesLinesAndIsKeptAcrossARestart()
        {
            // The cart shares the app's property bag with other saved properties.
            app.Properties["last_page"] = "Dashboard";
            await AddFromSkuList(0, 1);
            var cart = (CartViewModel)OpenCart().BindingContext;
            await TestHost.Until(() => cart.GetCartContent.Count == 2);
            var line = cart.GetCartContent.Single(i => i.Sku.ProductNumber == "A14-8-256");

            cart.IncreaseAmountCommand.Execute(line);
            await TestHost.Until(() => line.Amount == 2);
            // One line now has amount 2 and the other amount 1, so the total is 3 items.
            Assert.Equal(string.Format(ApplicationResources.CART_TOTAL, 3), cart.TotalCartItemsCount);
            Assert.Equal(("CHF 2’997.00", "CHF 1’798.00"), (cart.TotalCartCostFormatted, line.CostFormatted));
            cart.RemoveSkuToCartCommand.Execute(cart.GetCartContent.Single(i => i != line));
            await TestHost.Until(() => cart.GetCartContent.Count == 1);

            // Restarting with freshData false keeps the data folder, so the saved cart is loaded
            // again with the changed amount.
            TestHost.StartApp(freshData: false);
            await TestHost.Until(() => Cart.GetCartContent.Count == 1);
            Assert.Equal(2, Cart.GetCartContent[0].Amount);
            Assert.False(Cart.CartIsEmpty);
            Cart.EmptyCartCommand.Execute(null);
            await TestHost.Until(() => Cart.CartIsEmpty);
            // An empty cart shows "CHF -" rather than a zero amount.
            Assert.Equal("CHF -", Cart.TotalCartCostFormatted);
            // Emptying the cart leaves the other keys in the shared property bag alone.
            Assert.Equal("Dashboard", Application.Current.Properties["last_page"]);
        }

        [Fact]
        public async Task DecreaseOnlyWhileAboveOne()
        {
            await AddFromSkuList(0, 0);
            await TestHost.Until(() => Cart.GetCartContent.Count == 1);
            var line = Cart.GetCartContent[0];

            // Two adds of row 0 give amount 2, so a decrease is allowed; at amount 1 it is not.
            Assert.True(Cart.DecreaseAmountCommand.CanExecute(line));
            Cart.DecreaseAmountCommand.Execute(line);
            await TestHost.Until(() => line.Amount == 1);
            Assert.False(Cart.DecreaseAmountCommand.CanExecute(line));
        }

        [Fact]
        public async Task SendToMeAsksForSignInThenSendsAndEmpties()
        {
            await AddFromSkuList(0);

            await TapSignedIn(OpenCart(), "SendToMe_Clicked");

            var alert = await Ui.ModalShown<AlertPopupPage>(Navigation);
            Assert.Equal((ApplicationResources.SEND_CART_TO_ME_HEADER, ApplicationResources.SEND_CART_TO_ME_BODY),
                (alert.FindByName<Label>("TitleLabel").Text, alert.FindByName<Label>("MessageLabel").Text));
            // Exactly one post is sent, and it carries the user who signed in.
            var post = Assert.Single(NewPosts);
            Assert.Equal(("cart/send_to_me", "anna@example.com"), (post.Path, post.User));
            Assert.True(Cart.CartIsEmpty);
        }

        [Fact]
        public async Task SendToMeWithoutServerShowsTheConnectionErrorAndKeepsTheCart()
        {
            await AddFromSkuList(0);
            var page = OpenCart();
            var address = RestService.BaseAddress;
            try
            {
                // A loopback address where no server is expected to answer, so the send fails. The
                // finally block restores the address, so later tests reach the server again.
                RestService.BaseAddress = "http://127.0.0.1:1/";
                await TapSignedIn(page, "SendToMe_Clicked");
                Assert.Equal(ApplicationResources.ALERTS_CONNECTION_ERROR, (await Ui.ModalShown<AlertPopupPage>(Navigation)).FindByName<Label>("TitleLabel").Text);
            }
            finally
            {
                RestService.BaseAddress = address;
            }
            // The failed send leaves the cart untouched.
            Assert.Single(Cart.GetCartContent);
        }

        [Fact]
        public async Task SendToTickedDistributors()
        {
            var choose = await OpenDistributorPopup();
            var popup = Navigation.ModalStack.Last();

            // Row 1 is tapped twice and so ends unticked, leaving rows 0 and 2 ticked. These map
            // to distributors 1 and 3, as the asserted paths show.
            foreach (var row in new[] { 0, 2, 1, 1 })
                Ui.CallItemTapped(popup, "ItemTapped", choose.Distributors[row], row);
            choose.SendToDistributorCommand.Execute(null);

            var alert = await Ui.ModalShown<AlertPopupPage>(Navigation);
            Assert.Equal((ApplicationResources.REQUEST_WAS_SENT_HEADER, ApplicationResources.REQUEST_WAS_SENT_BODY),
                (alert.FindByName<Label>("TitleLabel").Text, alert.FindByName<Label>("MessageLabel").Text));
            // The distributor popup has closed, and only the alert remains on the modal stack.
            Assert.Single(Navigation.ModalStack);
            Assert.Equal(new[] { "distributors/1/offer_requests", "distributors/3/offer_requests" }, NewPosts.Select(p => p.Path));
            Assert.True(Cart.CartIsEmpty);
        }

        [Fact]
        public async Task NoTickSendsNothingAndAbortKeepsTheCart()
        {
            var choose = await OpenDistributorPopup();

            choose.SendToDistributorCommand.Execute(null);
            // With nothing ticked, the send does nothing and the popup stays open.
            Assert.IsType<SendCartToDistributorPopupPage>(Navigation.ModalStack.Single());
            choose.AbortCommand.Execute(null);

            await TestHost.Until(() => Navigation.ModalStack.Count == 0);
            Assert.Equal(2, Cart.GetCartContent.Count);
            Assert.Empty(NewPosts);
        }
    }
}
