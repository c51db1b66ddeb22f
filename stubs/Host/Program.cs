// The program's start on the host stand-in: boots the app as the phone platform would, waits for
// the Dashboard to load and writes the page on the screen as text.
using System;
using System.Linq;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;

namespace QualaFen.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var app = Platform.Start();
            var dashboard = (Dashboard)((NavigationPage)app.MainPage).RootPage;
            dashboard.Initializing.Wait();
            dashboard.InitializingHighlights.Wait();

            Console.WriteLine("== " + dashboard.Title + " ==");
            var highlights = (HighlightListViewModel)dashboard.FindByName<HighlightBarSlide>("highlights").BindingContext;
            Console.WriteLine("Highlights: " + string.Join(" | ", highlights.Items.Select(h => h.Title)));
            foreach (var text in Screen.Texts(dashboard))
                Console.WriteLine(text);
            app.SendSleep();
            return 0;
        }
    }

    /// <summary>What a page shows, as lines of text: the visible labels, buttons and tiles.</summary>
    public static class Screen
    {
        public static System.Collections.Generic.IEnumerable<string> Texts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    yield return label.Text;
                    break;
                case Button button when !string.IsNullOrEmpty(button.Text):
                    yield return "[" + button.Text + "]";
                    break;
            }
            // A copy: the app's loads may still be adding children while the page is read.
            foreach (var child in ((IElementController)element).LogicalChildren.ToArray())
                foreach (var text in Texts(child))
                    yield return text;
        }
    }
}
