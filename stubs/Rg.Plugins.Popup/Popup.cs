// Stand-in for Rg.Plugins.Popup: a PopupPage is a ContentPage shown over the current page by
// pushing it modally; popping removes the top modal page when it is a popup. Animations are kept,
// not run.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public IPopupAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    public interface IPopupAnimation
    {
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }

        public double ScaleIn { get; set; }

        public double ScaleOut { get; set; }

        public Easing EasingIn { get; set; }

        public Easing EasingOut { get; set; }

        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);
    }

    public class PopupNavigation : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            // Popups go onto the main page's modal stack, unlike the library, which keeps them on
            // its own PopupStack.
            return Application.Current.MainPage.Navigation.PushModalAsync(page, animate);
        }

        public Task PopAsync(bool animate = true)
        {
            var navigation = Application.Current.MainPage.Navigation;
            // With no popup on top this does nothing, where the library throws
            // IndexOutOfRangeException on an empty popup stack.
            if (navigation.ModalStack.LastOrDefault() is PopupPage)
                return navigation.PopModalAsync(animate);
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
        {
            return PopupNavigation.Instance.PushAsync(page, animate);
        }
    }
}
