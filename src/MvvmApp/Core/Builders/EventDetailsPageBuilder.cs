/*
 * Turns an events deep link into the event details page, reading the numeric id from the URI.
 */
using System;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Core.Builders
{
    internal class EventDetailsPageBuilder : IPageBuilder
    {
        public string MatchPath { get; }
        public RouteParser Parser { get; }
        public EventDetailsPageBuilder()
        {
            MatchPath = DeepLink.UriBase + "/events/{id}";
            Parser = new RouteParser(MatchPath, '{', '}');
        }

        public Page Build(Uri uri)
        {
            // A non-numeric id segment makes int.Parse throw, so no page is built.
            return new EventDetailsPage(int.Parse(Parser.ParseRouteInstance(uri.ToString())["id"]));
        }
    }
}
