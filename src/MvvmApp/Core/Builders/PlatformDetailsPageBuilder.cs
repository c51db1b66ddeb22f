/*
 * Turns a platforms deep link into the platform details page, whose view model is created here and
 * given the platform id parsed from the URI.
 */
using System;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;

namespace QualaFen.Portable.MvvmApp.Core.Builders
{
    public class PlatformDetailsPageBuilder : IPageBuilder
    {
        public string MatchPath { get; }
        public RouteParser Parser { get; }

        public PlatformDetailsPageBuilder()
        {
            MatchPath = DeepLink.UriBase + "/platforms/{id}";
            Parser = new RouteParser(MatchPath, '{', '}');
        }

        public Page Build(Uri uri)
        {
            var platformId = int.Parse(Parser.ParseRouteInstance(uri.ToString())["id"]);


            // The page receives a view model already carrying the id rather than the raw number.
            var viewModel = new PlatformDetailsViewModel()
            {
                Id = platformId
            };

            return new PlatformDetailsPage(viewModel);
        }
    }
}
