/*
 * Reads the current CultureInfo and sets a given CultureInfo as the locale.
 */
using System.Globalization;

namespace QualaFen.Portable.MvvmApp.Localization
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo ci);
    }
}
