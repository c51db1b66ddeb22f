/*
 * Starts the app under a given LANG value and checks that the Education tile is labelled in that
 * language: German for de_CH.UTF-8, English when LANG is unset.
 */
using System;
using System.Linq;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Views;
using QualaFen.Portable.MvvmApp.Misc.Views.Components;
using Xamarin.Forms;
using Xunit;

namespace QualaFen.Portable.Tests
{
    [Collection("server")]
    public class LocalizationTests
    {
        [Theory]
        [InlineData("de_CH.UTF-8", "Bildung")]
        [InlineData(null, "Education")]
        public void DashboardTilesComeInTheLanguageOfTheDevice(string lang, string education)
        {
            var oldLang = Environment.GetEnvironmentVariable("LANG");
            try
            {
                // A null value removes the variable.
                Environment.SetEnvironmentVariable("LANG", lang);
                var dashboard = (Dashboard)((NavigationPage)TestHost.StartApp().MainPage).RootPage;

                Assert.Contains(education, Ui.Tree(dashboard).OfType<DashboardItem>().Select(t => t.LabelText));
            }
            finally
            {
                Environment.SetEnvironmentVariable("LANG", oldLang);
                // ApplicationResources.Culture is reset so that a culture set during this start
                // does not carry into later tests.
                ApplicationResources.Culture = null;
            }
        }
    }
}
