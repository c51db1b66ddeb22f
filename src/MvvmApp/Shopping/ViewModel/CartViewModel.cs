/*
 * Keeps an observable list of cart items in step with cart use cases and exposes commands, totals
 * and an empty flag for a cart view. UpdateCart rebuilds the whole list from the get-content use
 * case; it runs once at construction and again whenever the add-item or empty-cart use case raises
 * its event. Emptying and sending therefore never touch the list directly and depend on that event
 * to refresh it. The increase, decrease and remove commands pass the item's id to their use case,
 * patch that one CartItem or drop it from the list, and then recompute the cost and count totals.
 */
using QualaFen.Portable.ApplicationLogic.UseCases;
using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToMe;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.AddCartItem;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.DecreaseAmountOfCartItem;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.EmptyCartUseCase;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.GetCartContent;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.IncreaseAmountOfCartItem;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.RemoveCartItem;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Shopping.Model;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Shopping.ViewModel
{
    public class CartViewModel : BaseViewModel
    {
        private readonly IDecreaseAmountOfCartItemByOneUseCase _decreaseAmountOfCartItemByOneUseCase;
        private readonly IEmptyCartUseCase _emptyCartUseCase;
        private readonly IGetCartContentUseCase _getCartContentUseCase;
        private readonly IIncreaseAmountOfCartItemByOneUseCase _increaseAmountOfCartItemByOneUseCase;
        private readonly IRemoveCartItemUseCase _removeCartItemUseCase;
        private readonly ISendCartToMeUseCase _sendCartToMeUseCase;
        private bool _cartIsEmpty;
        private double _totalCartCost;
        private string _totalCartCostFormatted;
        private string _totalCartItemsCount;
        /// <summary>
        /// Swiss German culture used only to format TotalCartCost as currency; the true argument
        /// lets user-selected overrides of that culture apply.
        /// </summary>
        private CultureInfo cultureInfo;

        public CartViewModel(IGetCartContentUseCase getCartContentUseCase,
            IIncreaseAmountOfCartItemByOneUseCase increaseAmountOfCartItemByOneUseCase,
            IDecreaseAmountOfCartItemByOneUseCase decreaseAmountOfCartItemByOneUseCase,
            IRemoveCartItemUseCase removeCartItemUseCase,
            IAddCartItemUseCase addCartItemUseCase,
            ISendCartToMeUseCase sendCartToMeUseCase,
            IEmptyCartUseCase emptyCartUseCase)
        {
            cultureInfo = new CultureInfo("de-CH", true);
            _getCartContentUseCase = getCartContentUseCase;
            _increaseAmountOfCartItemByOneUseCase = increaseAmountOfCartItemByOneUseCase;
            _decreaseAmountOfCartItemByOneUseCase = decreaseAmountOfCartItemByOneUseCase;
            _removeCartItemUseCase = removeCartItemUseCase;

            GetCartContent = new ObservableCollection<CartItem>();
            // Every Clear, Add and Remove on the list, including those made during a reload,
            // passes through UpdateIsCartEmpty and keeps CartIsEmpty current.
            GetCartContent.CollectionChanged += UpdateIsCartEmpty;
            addCartItemUseCase.CartItemAdded += UpdateCart;
            emptyCartUseCase.CartEmptied += UpdateCart;
            // UpdateCart is async void and is not awaited, so the list may still be empty when the
            // next line runs; the CollectionChanged subscription corrects CartIsEmpty once items
            // arrive.
            UpdateCart();
            CartIsEmpty = GetCartContent.Count == 0;

            IncreaseAmountCommand = new Command<CartItem>(IncreaseAmountByOne);
            // Decrease is offered only while Amount is above 1, so an item can never be
            // decremented to zero; taking it out is left to RemoveSkuToCartCommand.
            DecreaseAmountCommand = new Command<CartItem>(DecreaseAmountByOne, IsDecreaseAllowed);
            RemoveSkuToCartCommand = new Command<CartItem>(RemoveCartItem);
            EmptyCartCommand = new Command(EmptyCart);
            _sendCartToMeUseCase = sendCartToMeUseCase;
            _emptyCartUseCase = emptyCartUseCase;
        }

        /// <summary>
        /// Only asks the use case to empty the cart; the list is refreshed by the CartEmptied
        /// handler that the constructor subscribed.
        /// </summary>
        private async void EmptyCart()
        {
            await _emptyCartUseCase.ExecuteAsync();
        }

        public bool CartIsEmpty
        {
            get { return _cartIsEmpty; }
            set
            {
                _cartIsEmpty = value;
                OnPropertyChanged(nameof(CartIsEmpty));
            }
        }

        public string TotalCartItemsCount
        {
            get { return _totalCartItemsCount; }
            set
            {
                _totalCartItemsCount = value;
                OnPropertyChanged(nameof(TotalCartItemsCount));
            }
        }

        private void UpdateTotalCartItemsCount()
        {
            // Counts units rather than lines: items with amounts 2 and 3 yield 5 in the CART_TOTAL
            // text.
            TotalCartItemsCount = string.Format(ApplicationResources.CART_TOTAL, GetCartContent.Sum(item => item.Amount));
        }

        public double TotalCartCost
        {
            get { return _totalCartCost; }
            set
            {
                _totalCartCost = value;
                // A total of zero or less shows the fixed "CHF -" text instead of a formatted
                // amount. Setting TotalCartCostFormatted raises its change notification before the
                // one for TotalCartCost.
                TotalCartCostFormatted = _totalCartCost > 0 ? _totalCartCost.ToString("C", cultureInfo.NumberFormat) : "CHF -";
                OnPropertyChanged(nameof(TotalCartCost));
            }
        }

        public string TotalCartCostFormatted
        {
            get { return _totalCartCostFormatted; }
            set
            {
                _totalCartCostFormatted = value;
                OnPropertyChanged(nameof(TotalCartCostFormatted));
            }
        }

        private void UpdateTotalCartCosts()
        {
            // Adds up each item's stored Cost, which already reflects its amount, e.g. 10.0 + 5.5
            // gives 15.5.
            TotalCartCost = GetCartContent.Sum(item => item.Cost);
        }

        public ICommand DecreaseAmountCommand { get; }

        public ObservableCollection<CartItem> GetCartContent { get; }

        public ICommand GetCartContentCommand { get; }

        public ICommand IncreaseAmountCommand { get; }

        public ICommand RemoveSkuToCartCommand { get; }

        public ICommand EmptyCartCommand { get; }

        public async Task SendCartToMe()
        {
            // If sending throws, the await stops here and the cart is not emptied.
            await _sendCartToMeUseCase.ExecuteAsync();
            await _emptyCartUseCase.ExecuteAsync();
        }

        private static bool IsDecreaseAllowed(CartItem cartItem)
        {
            // A null item makes the comparison false, as does an amount of 1, so both leave the
            // command disabled.
            return cartItem?.Amount > 1;
        }

        private async void DecreaseAmountByOne(CartItem cartItem)
        {
            var output = await _decreaseAmountOfCartItemByOneUseCase.Execute(cartItem.CartItemId);

            // A null result leaves the item and totals unchanged.
            if (output == null)
            {
                return;
            }

            cartItem.Amount = output.Amount;
            cartItem.Cost = output.CurrentCost;

            // The amount has just changed, so the view must re-evaluate IsDecreaseAllowed; for
            // example, going from 2 to 1 disables the decrease button.
            UpdateDecreaseCommand();
            UpdateTotalCartCosts();
            UpdateTotalCartItemsCount();
        }

        private async void IncreaseAmountByOne(CartItem cartItem)
        {
            var output = await _increaseAmountOfCartItemByOneUseCase.Execute(cartItem.CartItemId);

            if (output == null)
            {
                return;
            }

            cartItem.Amount = output.Amount;
            cartItem.Cost = output.CurrentCost;

            // Raising the amount from 1 to 2 is what re-enables decrease for that item.
            UpdateDecreaseCommand();
            UpdateTotalCartCosts();
            UpdateTotalCartItemsCount();
        }

        private async void RemoveCartItem(CartItem cartItem)
        {
            var output = await _removeCartItemUseCase.Execute(cartItem.CartItemId);

            // Guid.Empty means the use case removed nothing, so the item stays in the list.
            if (output == Guid.Empty)
            {
                return;
            }

            // Removing raises CollectionChanged, which may flip CartIsEmpty to true.
            GetCartContent.Remove(cartItem);

            UpdateTotalCartCosts();
            UpdateTotalCartItemsCount();
        }

        /// <summary>
        /// Any exception is sent to App Center Crashes and swallowed. Because Clear runs only after
        /// the await, a failing fetch leaves the previous list intact, while a failure during
        /// mapping can leave the list partly filled.
        /// </summary>
        private async void UpdateCart()
        {
            try
            {
                var output = await _getCartContentUseCase.Execute();
                GetCartContent.Clear();

                foreach (var item in output)
                {
                    // Each use-case result is copied into fresh SkuModel and CartItem objects for
                    // binding.
                    var sku = new SkuModel(item.Sku.Id, item.Sku.ProductNumber, item.Sku.LongDescription, item.Sku.PlatformName);
                    var cartItem = new CartItem(item.CartItemId, item.Amount, sku, item.CurrentCost);
                    GetCartContent.Add(cartItem);
                }

                // Totals are computed once, after every item has been added.
                UpdateTotalCartItemsCount();
                UpdateTotalCartCosts();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Matches the event signature of CartItemAdded and CartEmptied, so either event triggers a
        /// full reload.
        /// </summary>
        private void UpdateCart(object sender, EventArgs e)
        {
            UpdateCart();
        }

        /// <summary>
        /// The cast works because the command was created as a Command&lt;CartItem&gt;, which
        /// derives from Command.
        /// </summary>
        private void UpdateDecreaseCommand()
        {
            ((Command)DecreaseAmountCommand).ChangeCanExecute();
        }

        private void UpdateIsCartEmpty(object sender, EventArgs e)
        {
            CartIsEmpty = GetCartContent.Count == 0;
        }
    }
}
