/*
 * Turns a promotions deep link into the promotions page, opened on the tab named by the URI's type
 * segment.
 */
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
            // The type segment names the tab the page opens on.
            MatchPath = DeepLink.UriBase + "/promotions/{type}";
            Parser = new RouteParser(MatchPath, '{', '}');
        }

        public Page Build(Uri uri)
        {
            // Enum.Parse matches the segment while ignoring case, and a name with no PromotionTab
            // member throws.
            return new PromotionPage((PromotionTab)Enum.Parse(typeof(PromotionTab), Parser.ParseRouteInstance(uri.ToString())["type"], true));
        }
    }
}
