using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace QualaFen.Portable.MvvmApp.Core
{
    /// <summary>
    /// Matches a URL against a route template such as "base/events/{id}" and reads the values of
    /// its placeholders.
    /// </summary>
    public class RouteParser
    {
        private readonly Regex _route;
        private readonly List<string> _names = new List<string>();

        public RouteParser(string routeTemplate, char open, char close)
        {
            // Each placeholder takes one path segment; the rest of the template must match as it
            // stands. A query or fragment after the path is ignored.
            var placeholder = new Regex(Regex.Escape(open.ToString()) + "(.+?)" + Regex.Escape(close.ToString()));
            var pattern = "";
            var last = 0;
            foreach (Match match in placeholder.Matches(routeTemplate))
            {
                pattern += Regex.Escape(routeTemplate.Substring(last, match.Index - last)) + "([^/?#]+)";
                _names.Add(match.Groups[1].Value);
                last = match.Index + match.Length;
            }
            pattern += Regex.Escape(routeTemplate.Substring(last));
            _route = new Regex("^" + pattern + "/?([?#].*)?$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Returns the placeholder values by name, e.g. {"id": "7"} for "base/events/7"; a URL that
        /// does not fit the template gives an empty dictionary.
        /// </summary>
        public Dictionary<string, string> ParseRouteInstance(string url)
        {
            var match = _route.Match(url);
            var values = new Dictionary<string, string>();
            if (match.Success)
            {
                for (var i = 0; i < _names.Count; i++)
                {
                    values[_names[i]] = match.Groups[i + 1].Value;
                }
            }

            return values;
        }
    }
}
