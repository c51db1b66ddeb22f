using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Localization;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QualaFen.Portable.Tests
{
    /// <summary>Starts the host stand-in on a fresh data folder; waits, reads the console and signs in as the tests need.</summary>
    static class TestHost
    {
        public static string Init()
        {
            var data = Path.Combine(Path.GetTempPath(), "qualafen-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("QUALAFEN_DATA", data);
            QualaFen.Host.Platform.Init();
            return data;
        }

        /// <summary>Starts the app through the host's start, on a fresh data folder or on the last one.</summary>
        public static App StartApp(bool freshData = true)
        {
            if (freshData)
                Init();
            return QualaFen.Host.Platform.Start();
        }

        /// <summary>Waits, looking every 25 ms for at most that many seconds, until done holds; fails the test if it never does.
        /// A look that meets the app still changing the page (its loads go on off the test's thread) counts as not yet.</summary>
        public static async Task Until(Func<bool> done, int seconds = 5)
        {
            for (var i = 0; i < seconds * 40 && !Holds(done); i++)
                await Task.Delay(25);
            Assert.True(done());
        }

        static bool Holds(Func<bool> done)
        {
            try { return done(); }
            catch (InvalidOperationException) { return false; }
        }

        /// <summary>Waits as Until does until get gives a value, and returns that value.</summary>
        public static async Task<T> Until<T>(Func<T> get, int seconds = 5) where T : class
        {
            T value = null;
            await Until(() => (value = get()) != null, seconds);
            return value;
        }

        /// <summary>What the action writes to the console (the host writes "open <uri>" there).</summary>
        public static string ConsoleOutput(Action action)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        /// <summary>Signs in as a user does: the side menu's login entry, then the login page's button, with
        /// that user for the sign-in stand-in (null: the sign-in is refused).</summary>
        public static void SignIn(App app, string user)
        {
            Ui.Click(Ui.Menu(app).Single(b => b.Text == ApplicationResources.NAV_LOGIN));
            var before = Environment.GetEnvironmentVariable("QUALAFEN_LOGIN_USER");
            Environment.SetEnvironmentVariable("QUALAFEN_LOGIN_USER", user);
            try
            {
                Ui.Click(((NavigationPage)app.MainPage).CurrentPage.FindByName<Button>("loginButton"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("QUALAFEN_LOGIN_USER", before);
            }
        }
    }

    /// <summary>Finds and works the app's elements as the platform and a user do.</summary>
    static class Ui
    {
        /// <summary>The element and all below it, depth first.</summary>
        public static IEnumerable<Element> Tree(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.ToArray().SelectMany(Tree));

        /// <summary>The first element of that type in the tree (matching, if given).</summary>
        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element =>
            Tree(root).OfType<T>().First(e => match == null || match(e));

        /// <summary>The side menu in the Dashboard's page template.</summary>
        public static RadSideDrawer Drawer(App app) =>
            ((IPageController)((NavigationPage)app.MainPage).RootPage).InternalChildren.OfType<RadSideDrawer>().Single();

        /// <summary>The side-menu entries shown now (the drawer's visible buttons).</summary>
        public static List<Button> Menu(App app) =>
            ((Layout<View>)Drawer(app).DrawerContent).Children.OfType<Button>().Where(b => b.IsVisible).ToList();

        public static void Click(Button button) => ((IButtonController)button).SendClicked();

        /// <summary>Clicks the one button with that text in the tree.</summary>
        public static void Click(Element root, string text) => Click(Tree(root).OfType<Button>().Single(b => b.Text == text));

        /// <summary>Taps the first view in the tree that has a gesture recognizer.</summary>
        public static void Tap(Element element)
        {
            var view = Tree(element).OfType<View>().First(v => v.GestureRecognizers.Count > 0);
            ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view);
        }

        /// <summary>The view of a list's row as the list shows it.</summary>
        public static View Row(ListView list, int index) => ((ViewCell)list.TemplatedItems[index]).View;

        /// <summary>The view the list's item template makes for that item.</summary>
        public static View TemplatedRow(ListView list, object item)
        {
            var cell = (ViewCell)list.ItemTemplate.CreateContent();
            cell.BindingContext = item;
            return cell.View;
        }

        /// <summary>Calls a private XAML event handler, as the platform does on a tap.</summary>
        public static void Call(object target, string handler, EventArgs e = null) =>
            target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { null, e ?? EventArgs.Empty });

        /// <summary>Calls a private XAML ItemTapped handler as a tap on the row of that item does.</summary>
        public static void CallItemTapped(object target, string handler, object item, int index = 0) =>
            Call(target, handler, new ItemTappedEventArgs(null, item, index));

        /// <summary>Waits until a page of that type is on top of the modal stack.</summary>
        public static Task<T> ModalShown<T>(INavigation navigation) where T : Page =>
            TestHost.Until(() => navigation.ModalStack.LastOrDefault() as T);
    }
}
