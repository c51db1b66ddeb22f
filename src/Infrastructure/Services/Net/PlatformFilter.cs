using System.Collections.Specialized;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;
using System;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    /// <summary>
    /// Gathers optional platform filters and turns each set one into a query parameter.
    /// </summary>
    public class PlatformFilter
    {
        /// <summary>
        /// Gets/sets the filter for the platform family.
        /// </summary>
        public PlatformFamily FamilyFilter { get; set; }
        /// <summary>
        /// gets/sets the filter for the technology.
        /// </summary>
        public string Technology { get; set; }
        /// <summary>
        /// Gets/Sets the filter for the newest platforms..
        /// </summary>
        public bool Newest { get; set; }

        /// <summary>
        /// All means no education filter, and no parameter is added for it.
        /// </summary>
        public EducationType EducationFilter { get; set; } = EducationType.All;

        /// <summary>
        /// Applies the filter to given query parameters.
        /// </summary>
        /// <param name="queryParams"></param>
        public void ApplyToQueryParams(NameValueCollection queryParams)
        {
            if (EducationFilter != EducationType.All)
            {
                // The enum member name is sent as the value, so renaming a member changes the
                // request.
                queryParams.Add("filter[education]", Enum.GetName(typeof(EducationType), EducationFilter));
            }
            if (FamilyFilter != PlatformFamily.All)
            {
                queryParams.Add("filter[family]", Enum.GetName(typeof(PlatformFamily), FamilyFilter));
            }
            // An empty technology string is still sent; only null is skipped.
            if (Technology != null)
            {
                queryParams.Add("filter[technology]", Technology);
            }
            if (Newest)
            {
                // Sends the lowercase text true, as in filter[newest]=true; false adds no
                // parameter at all.
                queryParams.Add("filter[newest]", Newest.ToString().ToLower());
            }
        }
    }
}
