/*
 * Navigation page that logs an "Open Page" analytics event when built, styles its bar white with
 * near-black text, and cleans up each page popped from its stack.
 */
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
	public class CustomNavigationPage : NavigationPage
	{
		public CustomNavigationPage(Page content) : base(content)
		{
		    Analytics.TrackEvent("Open Page",
		        new Dictionary<string, string> {{"page", nameof(CustomNavigationPage)}});
			Init();

		    BarBackgroundColor = Color.White;
			BarTextColor = Color.FromHex("#191919");
			BackgroundColor = Color.White;
		}

		private void Init()
		{
			Popped += (sender, e) =>
			{
				if (e.Page is IPageLifetime)
					((IPageLifetime)e.Page).CleanupPage();
				// Nulling the binding context detaches the popped page from its binding source
				// after any cleanup has run.
				if (e.Page != null && e.Page.BindingContext != null)
					e.Page.BindingContext = null;
			};
		}
	}
}
