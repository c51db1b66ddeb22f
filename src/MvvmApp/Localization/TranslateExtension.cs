/*
 * XAML markup extension that looks up its Text key in the embedded ApplicationResources set and
 * falls back to the key itself. On iOS and Android the culture comes from the platform ILocalize
 * service. Elsewhere it stays null, so ResourceManager uses the current UI culture.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Localization
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        readonly CultureInfo cultureInfo;
        const string ResourceId = "QualaFen.Portable.MvvmApp.Localization.ApplicationResources";

        public string Text { get; set; }
        public TranslateExtension()
        {
            if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "Android")
            {
                cultureInfo = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            }
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return string.Empty;
            }

            var translation = ResMgr.Value.GetString(Text, cultureInfo);

            // A missing entry yields null, so a key like "LoginButton" is shown as written.
            if (translation == null)
            {
                translation = Text;
            }

            return translation;
        }

        /// <summary>
        /// Lazy shares one ResourceManager across all instances, created on the first lookup.
        /// </summary>
        static readonly Lazy<ResourceManager> ResMgr = new Lazy<ResourceManager>(() =>
            new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));
    }
}
