using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QualaFen.Portable.Tests
{
    /// <summary>Starts the host stand-in on a fresh data folder.</summary>
    static class TestHost
    {
        public static string Init()
        {
            var data = Path.Combine(Path.GetTempPath(), "qualafen-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("QUALAFEN_DATA", data);
            QualaFen.Host.Platform.Init();
            return data;
        }

        /// <summary>Starts the app as the host's start does: Init, new App, start, Dashboard appearing.</summary>
        public static App StartApp(bool freshData = true)
        {
            if (freshData)
                Init();
            else
                QualaFen.Host.Platform.Init();
            var app = new App();
            app.SendStart();
            ((Xamarin.Forms.IPageController)app.MainPage).SendAppearing();
            return app;
        }
    }
}
