/*
 * Maps an incoming link to an app page. MatchRoute tests the link's absolute path against each
 * regex key in the static PageTypes table and picks that key's builder. GetPage then asks the
 * builder to build a Xamarin.Forms Page from the full URI. It returns null when no route matches
 * or when building throws. IsExternal compares the link's scheme and authority with UriBase.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using QualaFen.Portable.MvvmApp.Core.Builders;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Core
{
    public class DeepLink
    {

        public static string UriBase = "https://app.promo-portal.example";

        public Uri LinkUri { get; set; }

        public bool IsExternal
        {
            // GetLeftPart(Authority) gives scheme, host and any non-default port with no trailing
            // slash, so a same-host link with another scheme or port also counts as external.
            get { return LinkUri.GetLeftPart(UriPartial.Authority) != UriBase; }
        }

        public static readonly Dictionary<string, IPageBuilder> PageTypes =
            new Dictionary<string, IPageBuilder>()
            {
                {"/events/[0-9]+", new EventDetailsPageBuilder()},
                {"/platforms/[0-9]+", new PlatformDetailsPageBuilder()},
                {"/platforms/*", new PlatformListPageBuilder()},
                {"/promotions/(GarageSales|Daydeals)", new PromotionsPageBuilder()},
                {"/news/[0-9]+", new NewsDetailsPageBuilder()},
                {
                    "/technology_categories/[0-9]+/technologies/[0-9]+",
                    new TechnologyDetailsBuilder()
                }
            };

        public DeepLink() { }

        public DeepLink(Uri uri) : this()
        {
            LinkUri = uri;
        }

        public Page GetPage()
        {
            var pageBuilder = MatchRoute(LinkUri);
            if (pageBuilder == null)
                return null;
            try
            {
                return pageBuilder.Build(LinkUri);
            }
            catch (Exception e)
            {
                Console.WriteLine($"Deeplink: Unable to create Page from deeplink {LinkUri} using page Builder: {pageBuilder.GetType().Name}");
                Console.WriteLine(e.Message);
                return null;
            }
        }

        public IPageBuilder MatchRoute(Uri uri)
        {
            if (uri.Segments.Length < 2)
            {
                return null;
            }

            IPageBuilder pageBuilder = null;

            // The loop does not stop at a match, so a later matching key would overwrite an
            // earlier one.
            foreach (var route in PageTypes)
            {
                if (MatchesgSegments(route.Key, uri.AbsolutePath))
                {
                    pageBuilder = route.Value;
                }
            }

            return pageBuilder;
        }

        private bool MatchesgSegments(string path, string givenPath)
        {
            // Anchoring means "/events/[0-9]+" accepts "/events/42" but rejects "/events/42/edit".
            Regex rgx = new Regex("^" + path + "$");

            return rgx.IsMatch(givenPath);
        }
    }

}
