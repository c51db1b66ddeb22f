/*
 * Code-behind for the news list page: it only builds the XAML-defined view and then reports a
 * page-open event to App Center Analytics.
 */
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewsPage : ContentPage
	{
		public NewsPage()
		{
			InitializeComponent();

            Analytics.TrackEvent("Open Page", new Dictionary<string, string> {
                { "page", "NewsPage" }
            });
        }
    }
}
