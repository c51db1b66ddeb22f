/*
 * Drives the started app through its search features end to end: text search, filter search by
 * SKU, the accessory finder, the help-me-find wizard and the send-files popup. Each test gets a
 * new app from the constructor, which also finds the bottom bar. Tests call the bar's handlers by
 * name and then wait with TestHost.Until for the page or list that gets filled off the main
 * thread. Failures are made by pointing RestService.BaseAddress at Down. Dispose restores the
 * saved address and clears the account and preferred email, because these are static and later
 * tests read them. Server posts are counted from postsBefore, so only this test's posts are
 * checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QualaFen.Host;
using QualaFen.Portable.Infrastructure.Services;
using QualaFen.Portable.Infrastructure.Services.Auth;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.Views;
using QualaFen.Portable.MvvmApp.Core.Views;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Models.Accessories;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformWizard;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.MvvmApp.Misc.Views.Components;
using QualaFen.Server;
using Xamarin.Forms;
using Xunit;
using SkuDetails = QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.ViewModels.SkuDetailsViewModel;
using SkuDetailsPage = QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.Views.SkuDetailsPage;

namespace QualaFen.Portable.Tests
{
    /// <summary>Text and filter search, accessory finder, help me find and send files, reached from the started app.</summary>
    [Collection("server")]
    public class SearchJobTests : IDisposable
    {
        /// <summary>
        /// Address the failure cases put into RestService.BaseAddress; the tests expect every
        /// request sent there to fail.
        /// </summary>
        const string Down = "http://127.0.0.1:1/";
        readonly NavigationPage nav;
        readonly BottomNavigationBar bar;
        /// <summary>
        /// Set by a field initializer before the constructor starts the app, so any post made
        /// during start-up already counts as "before" and is skipped by the assertions.
        /// </summary>
        readonly int postsBefore = ServerApp.Posts.Count;
        /// <summary>
        /// Captured before any test changes the static base address, so Dispose can put it back
        /// even when an assertion throws midway.
        /// </summary>
        readonly string api = RestService.BaseAddress;

        public SearchJobTests()
        {
            // StartApp hands back the app; its main page must be a NavigationPage or this cast
            // throws.
            nav = (NavigationPage)TestHost.StartApp().MainPage;
            // Single throws unless the root page holds exactly one bottom bar, so a changed layout
            // fails here rather than deep inside a test.
            bar = Ui.Tree(nav.RootPage).OfType<BottomNavigationBar>().Single();
        }

        public void Dispose()
        {
            // Restored on every test, as several tests leave the address at Down when an assertion
            // fails.
            RestService.BaseAddress = api;
            AuthenticationState.Account = null;
            UserSettings.PreferedEmail = "";
        }

        /// <summary>
        /// Until keeps polling while the lambda gives null. It resolves once the current page
        /// differs from before and is of type T. With before left null, a page of type T that is
        /// already showing counts at once.
        /// </summary>
        Task<T> Shown<T>(Page before = null) where T : Page => TestHost.Until(() => nav.CurrentPage != before ? nav.CurrentPage as T : null);

        /// <summary>
        /// Reads through the non-generic IList, so it works whatever item type the list is bound
        /// to; tapping needs the item object itself, not its text.
        /// </summary>
        static object Row(ListView list, int i) => ((IList)list.ItemsSource)[i];

        /// <summary>Each row's texts as the list's item template shows them.</summary>
        static List<string> Rows(ListView list) =>
            list.ItemsSource.Cast<object>().Select(item => string.Join(" / ", Screen.Texts(Ui.TemplatedRow(list, item)))).ToList();

        /// <summary>The result list once it holds count rows (it fills off the main thread).</summary>
        static Task<ListView> Listed(Page page, int count, string search = null)
        {
            // Typing the term is what starts the search; with no term the caller just waits on a
            // list that is already being filled.
            if (search != null)
                page.FindByName<Entry>("SearchInput").Text = search;
            var list = page.FindByName<ListView>("SearchResultList");
            // Waits for an exact count, not at least count. Waiting for 0 after a short term or a
            // failed request therefore checks that the old hits were removed.
            return TestHost.Until(() => list.ItemsSource.Cast<object>().Count() == count ? list : null);
        }

        async Task<string> PlatformShown()
        {
            var page = await Shown<PlatformDetailsPage>();
            var viewModel = (PlatformDetailsViewModel)page.BindingContext;
            // Waits for loaded features and a cleared busy flag, so the title handed back belongs
            // to the platform that finished loading.
            await TestHost.Until(() => viewModel.Features != null && !viewModel.IsBusy ? viewModel : null);
            return page.Title;
        }

        async Task<SkuDetailsPage> SkuShown(bool successor = false)
        {
            var page = await Shown<SkuDetailsPage>();
            var viewModel = (SkuDetails)page.BindingContext;
            // The flag picks which of the view model's two items must be non-null before the page
            // is handed back.
            await TestHost.Until(() => successor ? viewModel.SkuListItemSuccessor : viewModel.SkuListItem);
            return page;
        }

        async Task<SkuFilterPage> FilterPage()
        {
            // Calls the bar's handler by name, standing in for a tap on it.
            Ui.Call(bar, "SearchSku_Clicked");
            var page = await Shown<SkuFilterPage>();
            // The Displays family button appearing among the texts signals that the filter
            // families have loaded.
            await TestHost.Until(() => Screen.Texts(page).Any(t => t.StartsWith("[Displays")) ? page : null);
            return page;
        }

        async Task<PlatformWizard> Wizard(Page before = null)
        {
            // Each answer pushes a new wizard page, so passing the previous page makes the wait
            // skip it.
            var page = await Shown<PlatformWizard>(before);
            // The answers are added one by one off the main thread: wait for all of them.
            await TestHost.Until(() => page.BindingContext is WizardResponse r && (r.Question == null
                ? !page.FindByName<View>("questionGrid").IsVisible
                : page.FindByName<Grid>("wizardButtonArea").Children.Count == r.Question.Answers.Length) ? page : null);
            return page;
        }

        [Fact]
        public async Task TextSearchListsHitsAndOpensThem()
        {
            Ui.Call(bar, "Search_Button_Clicked");
            Ui.Call(bar, "SearchText_Clicked");
            var page = await Shown<SearchPage>();

            var list = await Listed(page, 4, "a14");
            Assert.Equal("Notebook A14 / Light and secure for every day", Rows(list)[0]);
            // Clearing empties the list at once, with no wait, unlike typing a term.
            Ui.Call(page, "ClearSearchInput_Clicked");
            Assert.Empty(list.ItemsSource);

            // Typing the term again refills the same list object that Row reads below.
            await Listed(page, 4, "a14");
            Ui.CallItemTapped(page, "SearchResultList_ItemTapped", Row(list, 0));
            Assert.Equal("Notebook A14", await PlatformShown());
        }

        [Fact]
        public async Task ShortTermsClearTheListAndSkuAndAccessoryHitsOpenTheirPages()
        {
            Ui.Call(bar, "SearchText_Clicked");
            var page = await Shown<SearchPage>();
            var list = await Listed(page, 4, "a14");
            // A two-character term leaves the list empty, so shortening the term removes earlier
            // hits instead of keeping them.
            await Listed(page, 0, "a1");
            await Listed(page, 4, "a14");
            // With requests failing, a new term empties the list rather than keeping the previous
            // hits. The address is restored before the next search.
            RestService.BaseAddress = Down;
            await Listed(page, 0, "a14g");
            RestService.BaseAddress = api;

            await Listed(page, 4, "a14");
            // The second hit is a SKU, which opens SKU details rather than platform details.
            Ui.CallItemTapped(page, "SearchResultList_ItemTapped", Row(list, 1));
            var sku = await SkuShown();
            Assert.Equal("A14-8-256", sku.Title);
            // The first FlexLayout on SKU details is the filter bar; it stays hidden when details
            // are opened from text search.
            Assert.False(Ui.Tree(sku).OfType<FlexLayout>().First().IsVisible);

            // Back on the search page, whose list is reused for the accessory term.
            await nav.PopAsync();
            await Listed(page, 1, "sleeve");
            Ui.CallItemTapped(page, "SearchResultList_ItemTapped", Row(list, 0));
            var accessory = await Shown<AccessoryDetailsPage>();
            // The accessory's item loads asynchronously, so its number is read only once Until
            // sees it.
            Assert.Equal("BAG-14", (await TestHost.Until(() => accessory.ViewModel.SkuItem)).ProductNumber);
        }

        [Fact]
        public async Task FilterSearchListsMatchingSkusAndOpensThemWithTheFilterBar()
        {
            var page = await FilterPage();
            var families = page.FindByName<FlexLayout>("FamilyFilters");
            // Buttons show in brackets and labels bare, so these lists tell buttons apart from
            // group headings.
            Assert.Equal(new[] { "[Notebooks]", "[Desktops]", "[Displays]" }, Screen.Texts(families));

            // Choosing a family fills FilterContainer with that family's groups and values.
            Ui.Click(families, "Notebooks");
            var groups = page.FindByName<StackLayout>("FilterContainer");
            Assert.Equal(new[] { "Screen size", "[13\"]", "[14\"]", "[15.6\"]", "Memory", "[8 GB]", "[16 GB]" }, Screen.Texts(groups));
            Ui.Click(groups, "14\"");
            Ui.Click(groups, "16 GB");
            // The last button on the page is the apply button; its command is executed directly.
            Ui.Tree(page).OfType<Button>().Last().Command.Execute(null);

            var results = await Shown<FilterResultsPage>();
            var list = await Listed(results, 2);
            // The first text on the results page is the filter bar: the family and the chosen
            // filters joined by " - ".
            Assert.Equal("Notebooks - 14\" - 16 GB", Screen.Texts(results).First());
            Assert.Equal(new[] { "A14-16-512 / Notebook A14, 16 GB memory, 512 GB drive",
                "A14G2-16-512 / Notebook A14 second edition, 16 GB memory, 512 GB drive" }, Rows(list));

            Ui.CallItemTapped(results, "SearchResultList_ItemTapped", Row(list, 0));
            // SKU details opened from filter results repeat the same filter bar text.
            Assert.Equal("Notebooks - 14\" - 16 GB", Screen.Texts(await SkuShown(successor: true)).First());
        }

        [Fact]
        public async Task FilterSearchMessagesAndWaysBack()
        {
            // With the backend failing, the filter page shows the load error instead of families.
            RestService.BaseAddress = Down;
            Ui.Call(bar, "SearchSku_Clicked");
            var failed = await Shown<SkuFilterPage>();
            await TestHost.Until(() => Screen.Texts(failed).Contains(ApplicationResources.SKU_FILTER_PAGE_LOAD_ERROR) ? failed : null);
            RestService.BaseAddress = api;

            var page = await FilterPage();
            var apply = Ui.Tree(page).OfType<Button>().Last();
            // Apply starts disabled while nothing is chosen.
            Assert.False(apply.IsEnabled);

            // A family without a chosen filter keeps the hint and opens nothing.
            Ui.Click(page.FindByName<FlexLayout>("FamilyFilters"), "Desktops");
            apply.Command.Execute(null);
            Assert.Same(page, nav.CurrentPage);
            Assert.Contains(ApplicationResources.SKU_FILTER_PAGE_MESSAGE, Screen.Texts(page));
            // Choosing one of the Desktops values removes the hint.
            Ui.Click(page.FindByName<StackLayout>("FilterContainer"), "Mini");
            Assert.DoesNotContain(ApplicationResources.SKU_FILTER_PAGE_MESSAGE, Screen.Texts(page));

            // The filter bar of the SKU details leads back to the filters, as does that of the results.
            apply.Command.Execute(null);
            var results = await Shown<FilterResultsPage>();
            Ui.CallItemTapped(results, "SearchResultList_ItemTapped", Row(await Listed(results, 1), 0));
            var sku = await SkuShown();
            Ui.Tree(sku).OfType<FlexLayout>().First().GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(null);
            // Tapping the filter bar pops both SKU details and results, leaving just the dashboard
            // and the filter page.
            Assert.Equal(new Page[] { nav.RootPage, page }, nav.Navigation.NavigationStack);

            // Apply reopens the results; their filter bar handler also returns straight to the
            // filter page.
            apply.Command.Execute(null);
            Ui.Call(await Shown<FilterResultsPage>(), "TapGestureRecognizer_Tapped");
            Assert.Same(page, nav.CurrentPage);
        }

        [Fact]
        public async Task AccessoryFinderFromPlatformToAccessoryAndBack()
        {
            Ui.Call(bar, "SearchAccessory_Clicked");
            var page = await Shown<AccessoriesWizardPage>();
            // The finder searches platforms first; "notebook" gives five rows.
            var list = await Listed(page, 5, "notebook");
            Assert.Equal("Notebook A14 / Light and secure for every day", Rows(list)[0]);
            // The intro text hides while hits are listed.
            Assert.False(page.FindByName<View>("AccessoryWizardTopDescription").IsVisible);

            Ui.CallItemTapped(page, "SearchResultList_ItemTapped", Row(list, 0));
            var categories = await Shown<AccessoryCategoriesPage>();
            // Initializing is awaited so the name and items are set before they are read.
            await categories.Initializing;
            Assert.Equal("Accessories for Notebook A14", categories.ViewModel.AccessoriesForPlatformName);
            Assert.Equal(new[] { "Bags", "Docks", "Mice and keyboards" }, Rows(categories.FindByName<ListView>("CategoriesList")));

            // Items[1] is the Docks category, the second row listed.
            Ui.CallItemTapped(categories, "CategoriesList_ItemTapped", categories.ViewModel.Items[1]);
            var accessories = await Shown<AccessoryListPage>();
            await accessories.Initializing;
            Assert.Equal("DOCK-C", Assert.Single(((AccessoryListViewModel)accessories.BindingContext).Items).ProductNumber);

            // Two pops leave the accessory list and the categories, returning to the finder page.
            await nav.PopAsync();
            await nav.PopAsync();
            // A part number with a '#' is sent whole.
            Assert.Equal("KM-W#UUZ / Wireless keyboard and mouse set, Swiss layout", Assert.Single(Rows(await Listed(page, 1, "KM-W#UUZ"))));
            // Taps the second of the two bag hits, BAG-15.
            Ui.CallItemTapped(page, "SearchResultList_ItemTapped", Row(await Listed(page, 2, "bag"), 1));
            var details = await Shown<AccessoryDetailsPage>();
            Assert.Equal("BAG-15", (await TestHost.Until(() => details.ViewModel.SkuItem)).ProductNumber);
            Assert.Equal(new[] { "Notebook B15" }, Rows(details.FindByName<ListView>("CompatiblePlatformsList")));

            Ui.CallItemTapped(details, "CompatiblePlatformsList_ItemTapped", details.ViewModel.CompatiblePlatforms[0]);
            Assert.Equal("Notebook B15", await PlatformShown());
        }

        [Fact]
        public async Task AccessoriesListedByPriceAndTheIntroBackWhenCleared()
        {
            Ui.Call(bar, "SearchAccessory_Clicked");
            var page = await Shown<AccessoriesWizardPage>();
            await Listed(page, 2, "bag");
            // A failed search empties the list.
            RestService.BaseAddress = Down;
            await Listed(page, 0, "bags");
            Ui.Call(page, "ClearSearchInput_Clicked");
            Assert.Empty(page.FindByName<ListView>("SearchResultList").ItemsSource);
            // Clearing brings back the intro text that was hidden while hits showed.
            Assert.True(page.FindByName<View>("AccessoryWizardTopDescription").IsVisible);

            // A category's accessories come dearest first.
            var items = new[] { 49.0, 179.0, 39.0 }.Select(p => new AccessoryListItem { Pn = "A" + p, StreetPrice = p }).ToList();
            // Built directly, without the server: after Initializing, prices 49, 179, 39 must come
            // out as 179, 49, 39.
            var viewModel = new AccessoryListViewModel("Notebook A14", items);
            await new AccessoryListPage(viewModel).Initializing;
            Assert.Equal(new[] { "A179", "A49", "A39" }, viewModel.Items.Select(s => s.ProductNumber));
        }

        [Fact]
        public async Task HelpMeFindAsksUndoesAndListsPlatforms()
        {
            // Clicks the bar's button itself rather than calling a handler.
            Ui.Click(bar.FindByName<Button>("buttonHelpMeFind"));
            var first = await Wizard();
            // Take(4) limits the check to the question, its hint and the two answer buttons.
            Assert.Equal(new[] { "Where will it be used?", "On the move or at a desk.", "[On the move]", "[At a desk]" }, Screen.Texts(first).Take(4));

            Ui.Click(first.FindByName<Grid>("wizardButtonArea"), "On the move");
            var second = await Wizard(first);
            Assert.Equal("How large?", Screen.Texts(second).First());
            // The question image opens a modal popup titled with the question; tapping the popup
            // closes it.
            Ui.Call(second, "OnQuestionImageTapped");
            var popup = await Ui.ModalShown<QuestionDetailsPopup>(nav.Navigation);
            Assert.Equal("How large?", popup.FindByName<Label>("title").Text);
            Ui.Call(popup, "TapGestureRecognizer_TappedAsync");
            Assert.Empty(nav.Navigation.ModalStack);

            // Back undoes the answer: the first question again, now answered otherwise.
            await nav.PopAsync();
            // The first page is still on the stack and can be answered anew, and the wizard
            // continues from it.
            Ui.Click(first.FindByName<Grid>("wizardButtonArea"), "At a desk");
            var third = await Wizard(first);
            Ui.Click(third.FindByName<Grid>("wizardButtonArea"), "Small");

            // After the last answer the question grid hides and the platform list shows; Wizard
            // waits for exactly that.
            var done = await Wizard(third);
            var platforms = done.FindByName<PlatformListView>("platformResultsList");
            Assert.Equal(new[] { "Desktop Mini M1", "Display D24" }, platforms.Platforms.Select(p => p.Name));
            Ui.CallItemTapped(platforms, "PlatformList_ItemTapped", platforms.Platforms.First());
            Assert.Equal("Desktop Mini M1", await PlatformShown());

            // Opened again, the wizard starts afresh.
            Ui.Click(bar.FindByName<Button>("buttonHelpMeFind"));
            // A new wizard starts at the first question, not where the earlier one ended.
            Assert.Equal("Where will it be used?", Screen.Texts(await Wizard()).First());
        }

        [Fact]
        public async Task SendFilesPostsToAGoodAddressAndKeepsIt()
        {
            Ui.Call(bar, "SendFiles_Clicked");
            // With no preferred email and no account, the modal popup's address entry starts
            // empty.
            var popup = Assert.IsType<SendFilesPopupPage>(nav.Navigation.ModalStack.Single());
            var address = Ui.Tree(popup).OfType<Entry>().Single();
            Assert.Equal("", address.Text);

            address.Text = "bob@example.org";
            Ui.Call(popup, "Ok_Clicked");
            // After a good address the alert replaces the popup, so the modal stack holds only the
            // alert.
            var alert = await Ui.ModalShown<AlertPopupPage>(nav.Navigation);
            Assert.Single(nav.Navigation.ModalStack);
            Assert.Contains("\"bob@example.org\"", alert.FindByName<Label>("MessageLabel").Text);
            // Exactly one new post, to files/send_to, with the recipient as JSON.
            var post = Assert.Single(ServerApp.Posts.Skip(postsBefore));
            Assert.Equal(("files/send_to", "{\"recipient\":\"bob@example.org\"}"), (post.Path, post.Body));

            Ui.Call(alert, "Ok_Clicked");
            // Reopening prefills the address sent last, kept as the preferred email.
            Ui.Call(bar, "SendFiles_Clicked");
            Assert.Equal("bob@example.org", Ui.Tree(nav.Navigation.ModalStack.Single()).OfType<Entry>().Single().Text);
        }

        [Fact]
        public async Task SendFilesPrefillsTheUserAndRefusesBadAddressesAndFailedSends()
        {
            UserSettings.PreferedEmail = "bob@example.org";
            // Both a preferred email and a signed-in account exist; the entry shows the account's
            // address, so the account takes precedence.
            TestHost.SignIn((App)Application.Current, "anna@example.com");

            Ui.Call(bar, "SendFiles_Clicked");
            var popup = nav.Navigation.ModalStack.Single();
            var address = Ui.Tree(popup).OfType<Entry>().Single();
            Assert.Equal("anna@example.com", address.Text);

            // A malformed address shows the validation message inside the popup.
            address.Text = "anna@";
            Ui.Call(popup, "Ok_Clicked");
            Assert.Contains(ApplicationResources.SEND_FILE_EMAIL_VALIDATION_ERROR, Screen.Texts(popup));

            RestService.BaseAddress = Down;
            address.Text = "anna@example.com";
            Ui.Call(popup, "Ok_Clicked");
            // A failed send keeps the popup open with the error message and records no post. The
            // preferred email still ends as the entered address, not the earlier one.
            await TestHost.Until(() => Screen.Texts(popup).Contains(ApplicationResources.SEND_FILE_ERROR_MESSAGE) ? popup : null);
            Assert.Same(popup, nav.Navigation.ModalStack.Single());
            Assert.Empty(ServerApp.Posts.Skip(postsBefore));
            Assert.Equal("anna@example.com", UserSettings.PreferedEmail);
        }
    }
}
