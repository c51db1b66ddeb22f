/*
 * Covers news and events end to end: the Dashboard tile and its three lists, the details pages,
 * adding an event to the device calendar, link buttons, deep links from push notifications and QR
 * codes, and the DeepLink routing rules. xUnit creates a new instance for each test, so the app
 * field gives each test its own App, and Stack and Top read that App's navigation stack. Loaded
 * polls until a news or event details view model has a DeepLink, which the tests use as the sign
 * that the item has loaded. PageOf turns a link into a page, MatchRoute picks a builder by path,
 * and IsExternal separates in-app addresses from browser ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AppCenter.Push;
using Plugin.Calendars;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using QualaFen.Host;
using QualaFen.Portable.MvvmApp.Core;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.MvvmApp.Misc.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace QualaFen.Portable.Tests
{
    /// <summary>News and events from the Dashboard tile, the calendar, deep links, push and QR search.</summary>
    [Collection("server")]
    public class NewsAndLinksTests
    {
        /// <summary>
        /// Every in-app link in these tests is built on this address. The last test shows that only
        /// this scheme, host and port count as internal.
        /// </summary>
        const string Base = "https://app.promo-portal.example/";
        readonly App app = TestHost.StartApp();

        IReadOnlyList<Page> Stack => app.MainPage.Navigation.NavigationStack;
        Page Top => Stack.Last();

        /// <summary>
        /// Clicks the first button under root that the predicate accepts.
        /// </summary>
        static void Press(Element root, Func<Button, bool> which) => Ui.Click(Ui.Tree(root).OfType<Button>().First(which));

        static string[] Texts(Element element) => Screen.Texts(element).ToArray();

        /// <summary>
        /// Yields null when no route matches the link.
        /// </summary>
        static Page PageOf(string link) => new DeepLink(new Uri(link)).GetPage();

        /// <summary>Waits until a news or event details page has its item.</summary>
        static Task Loaded(Page page) => TestHost.Until(() => page.BindingContext is NewsDetailsViewModel n ? n.DeepLink != null : ((EventDetailsViewModel)page.BindingContext).DeepLink != null);

        [Fact]
        public async Task NewsTileListsNewsEventsAndNotificationsThatOpenTheirPages()
        {
            Ui.Tap(Ui.Tree(Top).OfType<DashboardItem>().First(t => t.LabelText == ApplicationResources.PAGE_TAG_NEWS_AND_EVENTS));
            var tabs = Ui.Tree(Assert.IsType<NewsPage>(Top)).OfType<ListView>().ToArray();
            // Waits until all three lists have finished loading.
            await TestHost.Until(() => tabs.All(l => !((BaseViewModel)l.BindingContext).IsBusy));
            // The ListViews appear in tree order: news, events, notifications.
            var (news, events, notifications) = (tabs[0], tabs[1], tabs[2]);

            Assert.Equal(new[] { "Notebook A14 is here", "Garage sale started" }, new[] { 0, 1 }.Select(i => Texts(Ui.Row(news, i))[0]));
            Assert.Equal(new[] { "Partner day", "12. März. 2027", "Conference Hall, Town A", "15.10.2026" }, Texts(Ui.Row(events, 0)));
            Assert.Equal(new[] { "02.11.2026 08:05", "New: Notebook A14", "Read all about it." }, Texts(Ui.Row(notifications, 0)));
            // All four notifications are templated, including the two without a usable link.
            Assert.Equal(4, notifications.TemplatedItems.Count);
            Assert.False(((NewsListViewModel)news.BindingContext).NewsListIsEmpty);
            Assert.False(((EventListViewModel)events.BindingContext).EventListIsEmpty);

            Ui.Tap(Ui.Row(news, 0));
            var details = Assert.IsType<NewsDetailsPage>(Top);
            await Loaded(details);
            // The first six texts are the headline, the date, the intro, then two section titles,
            // each with its text.
            Assert.Equal(new[] { "Notebook A14 is here", "02.11.2026", "Our lightest notebook yet.", "Light", "It weighs 1.3 kg.", "Secure" }, Texts(details).Take(6));
            // A view given a model that is already loaded shows its sections at once.
            Assert.Contains("Light", Texts(new NewsDetailsView { NewsDetailsModel = (NewsDetailsViewModel)details.BindingContext }));
            Press(details, b => b.Text == "See the Notebook A14");
            // The button opens platform 1. The two pops below remove the platform page and then
            // the news details page.
            Assert.Equal(1, ((PlatformDetailsViewModel)Assert.IsType<PlatformDetailsPage>(Top).BindingContext).Id);
            await app.MainPage.Navigation.PopAsync();
            await app.MainPage.Navigation.PopAsync();

            Ui.Tap(Ui.Row(events, 0));
            var eventPage = Assert.IsType<EventDetailsPage>(Top);
            await Loaded(eventPage);
            Assert.Contains("Agenda | 12. März. 2027 | Conference Hall, Town A", Texts(eventPage));
            Assert.Contains("Keynote, workshops, drinks.", Texts(eventPage));
            Assert.Contains("Keynote, workshops, drinks.", Texts(new EventDetailsView { EventDetailsModel = (EventDetailsViewModel)eventPage.BindingContext }));
            Press(eventPage, b => b.Text == "See the Desktop Tower T2");
            Assert.Equal(4, ((PlatformDetailsViewModel)Assert.IsType<PlatformDetailsPage>(Top).BindingContext).Id);
            await app.MainPage.Navigation.PopAsync();
            await app.MainPage.Navigation.PopAsync();

            notifications.NotifyRowTapped(2);   // no link
            await Task.Run(() => notifications.NotifyRowTapped(3));   // a link to no page of the app; off the test's context, which would catch a crash
            // Neither tap navigated, so the news page is still on top.
            Assert.IsType<NewsPage>(Top);
            notifications.NotifyRowTapped(0);
            await Loaded(Top);
            // Notification 0 opens news item 1.
            Assert.Equal(1, ((NewsDetailsViewModel)Assert.IsType<NewsDetailsPage>(Top).BindingContext).Id);
        }

        [Fact]
        public async Task CalendarButtonAddsTheEventToTheAppsCalendarAndShowsTheNoticeForThreeSeconds()
        {
            await app.MainPage.Navigation.PushAsync(PageOf(Base + "events/1"));
            var page = Top;
            await Loaded(page);
            var model = (EventDetailsViewModel)page.BindingContext;

            // Started before the press so the check below can measure how long the notice stayed
            // up.
            var clock = Stopwatch.StartNew();
            Press(page, b => b.Command == model.AddEventToCalendar);
            await TestHost.Until(() => model.ShowEventAddedToCalendarInfo);
            Assert.Contains(ApplicationResources.INFO_EVENT_SUCCESSFULLY_ADDED_TO_CALENDAR, Texts(page));
            Press(page, b => b.Command == model.AddEventToCalendar);   // finds the calendar made by the first

            Assert.Equal(PermissionStatus.Granted, await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Calendar));
            // Exactly one calendar exists, so the second press reused the first one's calendar.
            var calendar = Assert.Single(await CrossCalendars.Current.GetCalendarsAsync());
            Assert.Equal("my IXVEVO Calendar", calendar.Name);
            var events = await CrossCalendars.Current.GetEventsAsync(calendar, DateTime.MinValue, DateTime.MaxValue);
            // One event was added for each press.
            Assert.Equal(2, events.Count);
            var added = events[0];
            Assert.Equal(("Partner day 2027", new DateTime(2027, 3, 12, 9, 0, 0), new DateTime(2027, 3, 12, 17, 0, 0), "Conference Hall, Town A", "Lunch included."),
                (added.Name, added.Start, added.End, added.Location, added.Description));

            // Until is given a longer limit here because the notice stays up for about three
            // seconds. The 2.9 s check leaves slack for timer rounding.
            await TestHost.Until(() => !model.ShowEventAddedToCalendarInfo, 6);
            Assert.True(clock.Elapsed.TotalSeconds >= 2.9);
            Assert.DoesNotContain(ApplicationResources.INFO_EVENT_SUCCESSFULLY_ADDED_TO_CALENDAR, Texts(page));
        }

        [Fact]
        public async Task LinkButtonOpensOwnPagesInTheAppOtherAddressesInTheBrowserUnknownPathsNothing()
        {
            await app.MainPage.Navigation.PushAsync(PageOf(Base + "news/2"));
            var page = Top;
            await Loaded(page);
            var model = (NewsDetailsViewModel)page.BindingContext;

            Press(page, b => b.Text == "To the garage sale");
            var promotions = Assert.IsType<PromotionPage>(Top);
            await promotions.Initializing;
            // The button on news item 2 opens promotions on the garage sale list.
            Assert.Equal(new[] { false, true }, Ui.Tree(promotions).OfType<QualaFen.Portable.Views.Components.PromotionListView>().Select(l => l.IsVisible));
            await app.MainPage.Navigation.PopAsync();

            // Replacing the model's DeepLink changes where the same button goes. A foreign host is
            // written to the console as an open command.
            model.DeepLink = new DeepLink(new Uri("https://shop.example/offers"));
            Assert.Contains("open https://shop.example/offers", TestHost.ConsoleOutput(() => Press(page, b => b.Text == "To the garage sale")));
            // An app address whose path matches no route opens nothing, and the page stays on top.
            model.DeepLink = new DeepLink(new Uri(Base + "stores/1"));
            Assert.DoesNotContain("open https", TestHost.ConsoleOutput(() => Press(page, b => b.Text == "To the garage sale")));
            Assert.Same(page, Top);
        }

        [Fact]
        public async Task SilentPushWithDeepLinkOpensThePageOtherPushesAreOnlyLogged()
        {
            // Only the first App of the test process attached the handler (AppCenter.Configured), so that App is
            // reached through the handler, whichever test made it; push is on as on a fresh device.
            var handlers = (Delegate)typeof(Push).GetField(nameof(Push.PushNotificationReceived), BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // Exactly one registered handler belongs to an App, and that App receives the pushes.
            var receiver = handlers.GetInvocationList().Select(h => h.Target).OfType<App>().Single();
            var stack = receiver.MainPage.Navigation.NavigationStack;
            await Push.SetEnabledAsync(true);
            var before = stack.Count;

            var link = new Dictionary<string, string> { ["deep_link_url"] = Base + "events/2" };
            Push.Receive("Display workshop", "Book now", link);
            Push.Receive(null, "Book now", link);
            Push.Receive(null, null, null);
            Push.Receive(null, null, new Dictionary<string, string> { ["deep_link_url"] = "not a link" });
            Push.Receive(null, null, new Dictionary<string, string> { ["deep_link_url"] = Base + "stores/1" });
            // None of these pushes navigates. Some have a title or body, one has no data, and the
            // rest carry a link that is not a URL or matches no route.
            Assert.Equal(before, stack.Count);

            Push.Receive(null, null, link);
            // A push with no title, no body and a routable link pushes exactly one page.
            Assert.Equal(before + 1, stack.Count);
            await Loaded(stack.Last());
            Assert.Equal(2, ((EventDetailsViewModel)Assert.IsType<EventDetailsPage>(stack.Last()).BindingContext).Id);
        }

        [Fact]
        public async Task QrSearchReplacesTheScannerWithTheLinkedPageOrTellsNothingWasFound()
        {
            // Opens the search from the bottom bar, then the QR button, and returns the scanner
            // page now on top.
            ZXingScannerPage Scanner()
            {
                var bar = Ui.Tree(Top).OfType<BottomNavigationBar>().Single();
                Press(bar, b => b == bar.FindByName<Button>("buttonSearch"));
                Press(bar, b => b.ImageSource is FileImageSource f && f.File == "SearchBarQRSearchBlue.png");
                return Assert.IsType<ZXingScannerPage>(Top);
            }

            var scanner = Scanner();
            scanner.Scan(Base + "news/1");
            // A stack of two means the scanner was replaced by the news page rather than covered
            // by it.
            await TestHost.Until(() => Stack.Count == 2 && Top is NewsDetailsPage);
            var news = Top;
            scanner.Scan(Base + "news/1");   // the camera reads the code once more
            // Gives a navigation caused by the repeated scan time to appear.
            await Task.Delay(100);
            Assert.Equal(new[] { news }, Stack.Skip(1));

            var alerts = new List<AlertArguments>();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => alerts.Add(a));
            try
            {
                // A plain code and an app address with no route both find nothing. Each scan
                // leaves two pages, with the news page on top.
                foreach (var text in new[] { "QR-4711", Base + "stores/1" })
                {
                    Scanner().Scan(text);
                    await TestHost.Until(() => Stack.Count == 2);
                    Assert.IsType<NewsDetailsPage>(Top);
                }
            }
            finally
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            }
            // Exactly one no-result alert is raised for each failed scan.
            Assert.Equal(2, alerts.Count(a => a.Message == ApplicationResources.SEARCH_PAGE_NO_VALID_RESULT_FOR_QR_CODE));
        }

        [Fact]
        public async Task EachPathGoesToItsBuilderWithTheIdsOfTheLink()
        {
            Assert.Equal(3, ((PlatformDetailsViewModel)Assert.IsType<PlatformDetailsPage>(PageOf(Base + "platforms/3")).BindingContext).Id);
            Assert.IsType<PlatformListPage>(PageOf(Base + "platforms"));
            // The list route matches with or without a trailing slash.
            Assert.IsType<PlatformListPage>(PageOf(Base + "platforms/"));
            Assert.IsType<PromotionPage>(PageOf(Base + "promotions/Daydeals"));
            Assert.IsType<PromotionPage>(PageOf(Base + "promotions/GarageSales"));
            var technology = (TechDetailsListViewModel)Assert.IsType<TechnologyDetailsPage>(PageOf(Base + "technology_categories/2/technologies/4")).BindingContext;
            // The query and fragment are ignored when routing.
            var eventModel = (EventDetailsViewModel)Assert.IsType<EventDetailsPage>(PageOf(Base + "events/2?from=qr")).BindingContext;
            var newsModel = (NewsDetailsViewModel)Assert.IsType<NewsDetailsPage>(PageOf(Base + "news/2#top")).BindingContext;
            await TestHost.Until(() => technology.CurrentItem != null && eventModel.Id == 2 && newsModel.Id == 2);
            // Category 2, technology 4 resolves to Wide Color.
            Assert.Equal("Wide Color", technology.CurrentItem.Name);

            // None of these paths matches: an empty path, an unknown section, a missing or
            // non-numeric id, a slash after an id, the wrong case, an unknown promotion type, or
            // an extra segment.
            foreach (var path in new[] { "", "stores/1", "events", "events/x", "events/1/", "Events/1", "promotions/Other", "platforms/3/skus" })
            {
                var uri = new Uri(Base + path);
                Assert.Null(new DeepLink().MatchRoute(uri));
                Assert.Null(PageOf(Base + path));
            }

            // The path picks the builder; the builder reads the ids only from a link of the app's own address.
            var other = new Uri("https://other.example/events/1");
            var builder = new DeepLink().MatchRoute(other);
            // The builder is found by path alone, but building from a foreign host throws
            // KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => builder.Build(other));
            Assert.Null(new DeepLink(other).GetPage());
        }

        [Fact]
        public void OnlyTheAppsOwnSchemeHostAndPortAreInternal()
        {
            bool External(string link) => new DeepLink(new Uri(link)).IsExternal;

            Assert.False(External(Base + "news/1"));
            // Scheme and host are compared without regard to case, and an explicit default port
            // 443 still counts as internal.
            Assert.False(External("HTTPS://App.Promo-Portal.example:443/news/1"));
            // The http scheme makes the link external.
            Assert.True(External("http://app.promo-portal.example/news/1"));
            // A different port makes the link external.
            Assert.True(External("https://app.promo-portal.example:8443/news/1"));
            // A different host makes the link external.
            Assert.True(External("https://www.promo-portal.example/news/1"));
        }
    }
}
