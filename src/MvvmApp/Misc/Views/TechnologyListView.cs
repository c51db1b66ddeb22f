/*
 * ListView subclass that turns a ScrollToTop call into an EventScrollToTop notification for
 * subscribers to act on.
 */
using System;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    public class TechnologyListView : ListView
    {
        public event EventHandler EventScrollToTop;
        public void ScrollToTop(bool animate = true)
        {
            EventScrollToTop?.Invoke(this, EventArgs.Empty);
        }

    }
}
