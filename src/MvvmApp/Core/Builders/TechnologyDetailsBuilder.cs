/*
 * Turns a technology deep link into the technology details page: the category id from the URI goes
 * to the view model's constructor and the technology id to OnLoadShowItem.
 */
using System;
using System.Collections.Generic;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Core.Builders
{
    internal class TechnologyDetailsBuilder : IPageBuilder
    {
        public string MatchPath { get; }
        public RouteParser Parser { get; }
        public TechnologyDetailsBuilder()
        {
            // With two placeholders, the parsed dictionary holds both the category_id and id keys
            // that Build reads.
            MatchPath = DeepLink.UriBase + "/technology_categories/{category_id}/technologies/{id}";
            Parser = new RouteParser(MatchPath, '{', '}');
        }
        public Page Build(Uri uri)
        {
            Dictionary<string, string> args = Parser.ParseRouteInstance(uri.ToString());
            int categId = int.Parse(args["category_id"]);
            int techId = int.Parse(args["id"]);

            return new TechnologyDetailsPage(new TechDetailsListViewModel(categId, "")
            {
                OnLoadShowItem = techId
            });
        }
    }
}
