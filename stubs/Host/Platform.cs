// Stand-in for the phone platform (the host): it does the platform's part of Xamarin.Forms
// (PlatformServices, Device.Info, the properties store, system resources, the device culture)
// so that the shared app can run on this machine. No page is drawn: the page on top is marked drawn
// and appears, and alerts are written to the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using QualaFen.Portable;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Stubs;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace QualaFen.Host
{
    public static class Platform
    {
        /// <summary>The backend's base address (QUALAFEN_API).</summary>
        public static string ApiBase =>
            Environment.GetEnvironmentVariable("QUALAFEN_API") is string a && a.Length > 0 ? a : "http://127.0.0.1:5080/";

        /// <summary>The platform's start: Init, the app, its start and its first page shown.</summary>
        public static App Start()
        {
            Init();
            var app = new App();
            app.SendStart();
            new Display(app);
            return app;
        }

        static readonly object alerts = new object();

        /// <summary>Does the platform's part; call before the App is created.</summary>
        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            Device.Info = new HostDeviceInfo();
            DependencyService.Register<IDeserializer, PropertiesStore>();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<ILocalize, Localize>();
            // An alert is shown on the console and answered as a tap on its cancel button.
            MessagingCenter.Unsubscribe<Page, AlertArguments>(alerts, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("alert " + alert.Title + ": " + alert.Message + " [" + alert.Cancel + "]");
                // Every alert is answered at once with false, the cancel answer, instead of
                // waiting for a tap.
                alert.SetResult(false);
            });
            QualaFen.Portable.Infrastructure.Services.Net.RestService.BaseAddress = ApiBase;
        }
    }

    /// <summary>The screen: the page on top is drawn and appears, the one it hides disappears. A popup lies over
    /// the page below it, which stays shown.</summary>
    class Display
    {
        readonly Application app;
        readonly HashSet<NavigationPage> followed = new HashSet<NavigationPage>();
        Page shownTop, shown;

        public Display(Application app)
        {
            this.app = app;
            app.ModalPushed += (s, e) => Popup(e.Modal, true);
            app.ModalPopped += (s, e) => Popup(e.Modal, false);
            Update();
        }

        void Popup(Page page, bool pushed)
        {
            if (page is PopupPage)
                Show(page, pushed);
            Update();
        }

        static void Show(Page page, bool appearing)
        {
            page.IsPlatformEnabled = true;
            if (appearing)
                ((IPageController)page).SendAppearing();
            else
                ((IPageController)page).SendDisappearing();
        }

        void Update()
        {
            lock (followed)
            {
                var top = app.MainPage.Navigation.ModalStack.LastOrDefault(p => !(p is PopupPage)) ?? app.MainPage;
                var page = (top as NavigationPage)?.CurrentPage ?? top;
                if (page == shown)
                    return;
                if (top is NavigationPage navigation && followed.Add(navigation))
                {
                    navigation.Pushed += (s, e) => Update();
                    navigation.Popped += (s, e) => Update();
                    navigation.PoppedToRoot += (s, e) => Update();
                }
                if (shown != null)
                    Show(shownTop != top ? shownTop : shown, false);
                Show(top, true);
                Show(page, true);
                (shownTop, shown) = (top, page);
            }
        }
    }

    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;
        /// <summary>
        /// Reports Android, so Device.RuntimePlatform checks in the app take their Android branch,
        /// and the theme is always Light.
        /// </summary>
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// The action runs at once on the calling thread, whereas real platforms queue it on the UI
        /// thread.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new HostTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 28;
                case NamedSize.Subtitle: return 20;
                case NamedSize.Header: return 19;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        /// <summary>
        /// Every named color is Color.Default here.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Nothing is measured: the size is the constraints capped at 100 by 20.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
                return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new UserStore();

        /// <summary>
        /// The URI is only written to the console, not opened.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("open " + uri);

        /// <summary>
        /// Quitting does nothing in this stub.
        /// </summary>
        public void QuitApplication() { }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                // Callbacks run on thread-pool threads, not on the main thread as in Xamarin.Forms
                // platforms. Returning false stops the timer, as it does there.
                if (!callback())
                    timer.Dispose();
            }, null, interval, interval);
        }
    }

    /// <summary>The app's file store (Xamarin.Forms' image cache), a folder in the data folder.</summary>
    class UserStore : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(DataFolder.Path, "store", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
            Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    class HostTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer() =>
            timer = new Timer(_ => SendSignals(16), null, 16, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    class HostDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// A fixed 1080 by 1920 screen at scale 3, whatever this machine's screen is.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>Application.Properties, kept as a JSON file in the data folder.</summary>
    class PropertiesStore : IDeserializer
    {
        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(DataFolder.Read("properties.json", new Dictionary<string, object>()));

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            DataFolder.Write("properties.json", properties);
            return Task.CompletedTask;
        }
    }

    class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, so there are no system resources for the app to look up.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>The culture of the environment (LANG, e.g. de_CH.UTF-8).</summary>
    class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            var lang = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.')[0].Replace('_', '-');
            try
            {
                return lang.Length == 0 || lang == "C" || lang == "POSIX" ? new CultureInfo("en") : new CultureInfo(lang);
            }
            catch (CultureNotFoundException)
            {
                return new CultureInfo("en");
            }
        }

        public void SetLocale(CultureInfo ci)
        {
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}
