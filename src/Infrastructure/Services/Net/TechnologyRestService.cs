/*
 * Reads technology categories and the technologies within one category through the inherited
 * GetResultsAsync.
 */
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.Technologies;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    class TechnologyRestService : RestService
    {
        /// <summary>
        /// GetTechnologiesAsync joins both path segments, while GetCategoriesAsync uses only the
        /// first.
        /// </summary>
        private readonly string uriExtension = "technology_categories";
        private readonly string techExtension = "technologies";

        public async Task<ResultList<CategoryDetails>> GetCategoriesAsync()
        {
            return await this.GetResultsAsync<ResultList<CategoryDetails>>(uriExtension);
        }

        public async Task<ResultList<TechnologyDetails>> GetTechnologiesAsync(int categoryId)
        {
            // For category 5 the path is technology_categories/5/technologies.
            return await this.GetResultsAsync<ResultList<TechnologyDetails>>(uriExtension + "/" + categoryId + "/" + techExtension);
        }
    }
}
