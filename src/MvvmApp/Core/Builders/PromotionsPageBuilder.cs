using System;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Core.Builders
{
    public class PromotionsPageBuilder : IPageBuilder
    {
        public string MatchPath { get; }
        public RouteParser Parser { get; }
        public PromotionsPageBuilder()
        {
            // The type segment is matched, but Build ignores it, so every promotions link opens
            // the same page.
            MatchPath = DeepLink.UriBase + "/promotions/{type}";
            Parser = new RouteParser(MatchPath, '{', '}');
        }

        public Page Build(Uri uri)
        {
            return new PromotionPage();
        }
    }
}
