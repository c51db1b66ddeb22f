/*
 * Implements a bottom navigation bar whose buttons open the cart, home, a wizard, a solutions page
 * and a send-files popup, plus a slide-up panel of four search tools built in code. Most button
 * handlers disable the home, basket and search buttons, await NavigateToPage, then re-enable them,
 * so a second tap cannot start a parallel navigation. NavigateToPage pops to the root page and
 * pushes the target, so the stack stays two pages deep. The search panel's shown or hidden state
 * lives in SearchActionsVisible, which ShowSearchActions and HideSearchActions update only after
 * their slide animation ends. The QR tool pushes a ZXing scanner page and swaps it for the page a
 * scanned deep link resolves to.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.Views;
using QualaFen.Portable.MvvmApp.Core;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Shopping.Views;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    public partial class BottomNavigationBar : ContentView
    {
        /// <summary>
        /// Read by ToggleSearchActions to pick show or hide, and set only after an animation
        /// completes, so a toggle during a running animation still sees the old value.
        /// </summary>
        public bool SearchActionsVisible { get; set; }
        /// <summary>
        /// Built once in the constructor and reused, with its height and vertical offset changed to
        /// show or hide it.
        /// </summary>
        public View SearchActions;

        private IFileRestService filesRestService = new FileRestService();

        public BottomNavigationBar()
        {
            InitializeComponent();

            // sets dynamically the height of images for different ratio devices
            navBarBackgroundImage.HeightRequest = App.NavBarHeight;

            // compile the search actions so the can be toggled
            SearchActions = BuildSearchActions();
            // Inserted ahead of the children declared in XAML, so the panel is the first child of
            // Container.
            Container.Children.Insert(0, SearchActions);
        }

        private async void BasketButton_Clicked(object sender, EventArgs e)
        {
            // Stays disabled until the awaited navigation returns, which blocks double taps from
            // pushing a second cart page.
            EnableAllButtons(false);
            var cartPage = new CartPage(App.CartViewModel);
            await NavigateToPage(cartPage);

            EnableAllButtons(true);
        }

        /// <summary>
        /// Covers only the three buttons named here, so other buttons in the bar stay tappable
        /// during navigation.
        /// </summary>
        private void EnableAllButtons(bool enable)
        {
            BasketButton.IsEnabled = enable;
            buttonHome.IsEnabled = enable;
            buttonSearch.IsEnabled = enable;
        }

        private async void ShowSearchActions()
        {
            // A height request of -1 restores automatic sizing, so the panel takes its natural
            // height again before it slides up.
            SearchActions.HeightRequest = -1;
            // Slides the panel from its hidden offset of 200 back to 0 over 250 ms.
            await SearchActions.TranslateTo(SearchActions.TranslationX, 0, 250);
            Container.BackgroundColor = Color.White;
            SearchActionsVisible = true;
        }

        private async void HideSearchActions()
        {
            // The background goes transparent before the slide starts, while ShowSearchActions
            // sets white only after its slide ends.
            Container.BackgroundColor = Color.Transparent;
            await SearchActions.TranslateTo(SearchActions.TranslationX, 200, 250);
            // Collapsing the height after the slide-down stops the hidden panel from taking layout
            // space.
            SearchActions.HeightRequest = 0;
            SearchActionsVisible = false;
        }

        public void ToggleSearchActions()
        {
            // Neither call is awaited, so this returns as soon as the animation starts.
            if (SearchActionsVisible) HideSearchActions();
            else ShowSearchActions();
        }

        private View BuildSearchActions()
        {
            var accessoryButton = new RadButton
            {
                ImageSource = "SearchBarAccessoriesListView.png",
                Padding = new Thickness(0),
                BorderWidth = 0,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
            };
            var qrCodeButton = new RadButton
            {
                ImageSource = "SearchBarQRSearchBlue.png",
                Padding = new Thickness(0),
                BorderWidth = 0,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
            };
            var textButton = new RadButton
            {
                ImageSource = "SearchBarTextSearchBlue.png",
                Padding = new Thickness(0),
                BorderWidth = 0,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
            };
            var filterButton = new RadButton
            {
                ImageSource = "SearchBarRefine.png",
                Padding = new Thickness(0),
                BorderWidth = 0,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
            };

            accessoryButton.Clicked += SearchAccessory_Clicked;
            qrCodeButton.Clicked += SearchByQrCode_Clicked;
            textButton.Clicked += SearchText_Clicked;
            // The refine button opens the SKU filter page via SearchSku_Clicked.
            filterButton.Clicked += SearchSku_Clicked;

            var container = new FlexLayout
            {
                Direction = FlexDirection.Row,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        Children =
                        {
                            accessoryButton,
                            new Label
                            {
                                StyleClass = new[] { "SearchToolBar" },
                                Text = ApplicationResources.SEARCH_TOOLS_ACCESSORY
                            }
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        Children =
                        {
                            qrCodeButton,
                            new Label
                            {
                                StyleClass = new[] { "SearchToolBar" },
                                Text = ApplicationResources.SEARCH_TOOLS_QR
                            }
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        Children =
                        {
                            textButton,
                            new Label
                            {
                                StyleClass = new[] { "SearchToolBar" },
                                Text = ApplicationResources.SEARCH_TOOLS_TEXT
                            }
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        Children =
                        {
                            filterButton,
                            new Label
                            {
                                StyleClass = new[] { "SearchToolBar" },
                                Text = ApplicationResources.SEARCH_TOOLS_FILTER
                            }
                        }
                    }
                }
            };

            // A grow factor of 1 on every column lets the four tool columns share the row's
            // leftover width evenly.
            foreach (View child in container.Children)
            {
                FlexLayout.SetGrow(child, 1.0f);
            }

            // Starts with a height of 0 and an offset of 200, the same values HideSearchActions
            // sets, so the panel begins hidden and the first toggle shows it.
            return new RadBorder
            {
                BackgroundColor = Color.White,
                BorderColor = (Color)Application.Current.Resources["borderColor"],
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(19, 10, 19, 0),
                HeightRequest = 0,
                TranslationY = 200,
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label
                        {
                            Text = ApplicationResources.SEARCH_TOOLS_TITLE,
                            FontSize = 12,
                            TextColor = Color.FromHex("#CCCCCC"),
                            Margin = new Thickness(0,0,0,5)
                        },
                        container
                    },
                    VerticalOptions = LayoutOptions.StartAndExpand
                }
            };
        }

        private async void HelpMeFind_Button_Clicked(object sender, EventArgs e)
        {
            EnableAllButtons(false);
            await NavigateToPage(new PlatformWizard(true));
            EnableAllButtons(true);
        }

        private async void Home_Button_Clicked(object sender, EventArgs e)
        {
            EnableAllButtons(false);
            // Goes straight to the root instead of through NavigateToPage, since no page has to be
            // pushed afterward.
            await Navigation.PopToRootAsync();
            EnableAllButtons(true);
        }

        private async void HpSolutions_Button_Clicked(object sender, EventArgs e)
        {
            EnableAllButtons(false);

            var hpSolutionsPage = new HpSolutionsPage
            {
                Title = ApplicationResources.PAGE_TAG_HP_SOLUTIONS
            };
            await NavigateToPage(hpSolutionsPage);
            EnableAllButtons(true);
        }

        private async void SearchSku_Clicked(object sender, EventArgs e)
        {
            EnableAllButtons(false);
            var filterPage = new SkuFilterPage();
            await NavigateToPage(filterPage);

            //Animate SearchActionsToolbar
            HideSearchActions();

            EnableAllButtons(true);
        }

        private async void SearchText_Clicked(object sender, EventArgs e)
        {
            EnableAllButtons(false);
            var searchPage = new SearchPage();
            await NavigateToPage(searchPage);

            //Animate SearchActionsToolbar
            HideSearchActions();

            EnableAllButtons(true);
        }

        private async void SearchAccessory_Clicked(object sender, EventArgs e)
        {
            EnableAllButtons(false);
            var accesoriesPage = new AccessoriesWizardPage();
            await NavigateToPage(accesoriesPage);

            //Animate SearchActionsToolbar
            HideSearchActions();

            EnableAllButtons(true);
        }

        private async void SendFiles_Clicked(object sender, EventArgs e) // opens popup
        {
            var sendFilesPopup = new SendFilesPopupPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(sendFilesPopup);
        }

        /// <summary>
        /// Clears the navigation stack and than attaches the new submitted page as the main page.
        /// This ensures, that the use can just navigate back once (back from the search page to the main page).
        /// </summary>
        /// <param name="pageToNavigateTo"></param>
        /// <returns></returns>
        private async Task NavigateToPage(Page pageToNavigateTo)
        {
            PrintNavigationStack(this.Navigation);

            // The root is read before popping, and its Navigation is used for the push, so the
            // push targets the root page's stack.
            Page rootPage = this.Navigation.NavigationStack.ElementAt(0);
            await Navigation.PopToRootAsync();
            PrintNavigationStack(rootPage.Navigation);

            await rootPage.Navigation.PushAsync(pageToNavigateTo);
            PrintNavigationStack(rootPage.Navigation);
        }

        private void PrintNavigationStack(INavigation navigation)
        {
            var index = 0;
            foreach (var page in navigation.NavigationStack)
            {
                index++;
            }
        }

        private void Search_Button_Clicked(object sender, EventArgs e)
        {
            ToggleSearchActions();
        }

        private void SearchByQrCode_Clicked(object sender, EventArgs e)
        {
            // The scanner page is built with a custom overlay and no scan options.
            var scanPage = getQrCodeReader();

            //Animate SearchActionsToolbar
            HideSearchActions();

            // Not awaited, so the scan handler below is attached while the push may still be
            // running.
            Navigation.PushAsync(scanPage);
            // The handler is attached after the push starts. ZXing reports results off the UI
            // thread, so all navigation below is marshalled to the main thread. Scanning stops at
            // the first result, so one code opens one page.
            scanPage.OnScanResult += (result) =>
            {
                scanPage.IsScanning = false;
                // Scanning QR gets executed on Background thread, we have to push navigational stuff on the UI Thread
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Throws for text that is not an absolute URI. The catch handles this like
                        // an unknown link, by showing the alert and popping the scanner.
                        var deepLink = new DeepLink(new Uri(result.Text));
                        Page deepLinkResult = deepLink.GetPage();

                        if (deepLinkResult != null)
                        {
                            // Pops the scanner first, so a back step from the deep-linked page
                            // skips the camera view.
                            await Navigation.PopAsync();
                            await Navigation.PushAsync(deepLinkResult);
                        }
                        else throw new Exception("Invalid Deeplink");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Unable to open deeplink: " + ex.Message);
                        // Not awaited, so the scanner is popped while the alert is still showing.
                        displayResultNotFoundAlert(); // prints out a small info-alert
                        await Navigation.PopAsync();
                    }
                });
            };
        }

        private ZXingScannerPage getQrCodeReader()
        {
            var overlay = new ZXingDefaultOverlay
            {
                TopText = ApplicationResources.SEARCH_PAGE_HOLD_QR_CODE_READER,
                BottomText = ApplicationResources.SEARCH_PAGE_SCANNING_STARTS_AUTOMATICALLY
            };

            // Expects the default overlay to hold a child with a red background, and First throws
            // if there is none. That child is removed before the overlay is handed to the scanner
            // page.
            var removableChild = overlay.Children.First(x => x.BackgroundColor == Color.Red);
            overlay.Children.Remove(removableChild);

            // A null first argument leaves the scanner page on its default options.
            return new ZXingScannerPage(null, overlay);
        }

        private async void displayResultNotFoundAlert()
        {
            // The alert is shown on the current page of the main navigation page, not on a page
            // this view holds.
            await GetPage().DisplayAlert("Info",ApplicationResources.SEARCH_PAGE_NO_VALID_RESULT_FOR_QR_CODE, "OK");
        }
    
        private Page GetPage()
        {
            // Expects Application.Current.MainPage to be a NavigationPage. Any other main page
            // makes this cast throw.
            return ((NavigationPage)Application.Current.MainPage).CurrentPage;
        }
    }
}
