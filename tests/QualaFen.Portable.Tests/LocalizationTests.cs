using System;
using QualaFen.Portable.MvvmApp.Localization;
using Xamarin.Forms;
using Xunit;

namespace QualaFen.Portable.Tests
{
    public class LocalizationTests
    {
        [Theory]
        [InlineData("de_CH.UTF-8", "Warenkorb", "Verbindungsfehler")]
        [InlineData("fr_CH.UTF-8", "Panier", "Erreur de connexion")]
        [InlineData("it_CH.UTF-8", "Carrello", "Errore di connessione")]
        [InlineData("en_US.UTF-8", "Cart", "Connection error")]
        [InlineData(null, "Cart", "Connection error")]
        public void TextsComeInTheLanguageOfTheDevice(string lang, string cart, string connectionError)
        {
            var oldLang = Environment.GetEnvironmentVariable("LANG");
            try
            {
                Environment.SetEnvironmentVariable("LANG", lang);
                TestHost.Init();
                // As App.SetupLocalization does on the device.
                ApplicationResources.Culture = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();

                Assert.Equal(cart, new TranslateExtension { Text = "CART" }.ProvideValue(null));
                Assert.Equal(connectionError, ApplicationResources.ALERTS_CONNECTION_ERROR);
            }
            finally
            {
                Environment.SetEnvironmentVariable("LANG", oldLang);
                ApplicationResources.Culture = null;
            }
        }
    }
}
