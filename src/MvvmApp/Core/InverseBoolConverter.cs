using System;
using System.Globalization;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Core
{
    /// <summary>
    /// Binds a bool as its opposite, e.g. to show a view while a flag is false.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;
    }
}
