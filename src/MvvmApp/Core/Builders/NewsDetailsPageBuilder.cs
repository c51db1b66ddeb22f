/*
 * Turns a news deep link into the news details page, reading the numeric id from the URI.
 */
using System;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Core.Builders
{
    internal class NewsDetailsPageBuilder : IPageBuilder
    {
        public string MatchPath { get; }
        public RouteParser Parser { get; }
        public NewsDetailsPageBuilder()
        {
            MatchPath = DeepLink.UriBase + "/news/{id}";
            Parser = new RouteParser(MatchPath, '{', '}');
        }

        public Page Build(Uri uri)
        {
            // The id must be digits; anything else makes int.Parse throw before a page exists.
            return new NewsDetailsPage(int.Parse(Parser.ParseRouteInstance(uri.ToString())["id"]));
        }
    }
}
