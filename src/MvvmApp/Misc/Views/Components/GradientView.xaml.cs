/*
 * Holds a start and end color as plain properties, with no bindable backing or drawing code of its
 * own.
 */
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    public class GradientView : ContentView
    {
        public Color StartColor { get; set; }

        public Color EndColor { get; set; }
    }
}
