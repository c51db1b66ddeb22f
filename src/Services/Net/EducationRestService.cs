/*
 * Fetches SKU lists for four education audiences. Each method sends a fixed query on the skus
 * path, filtered by one education value.
 */
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.Services.Net
{
    public class EducationRestService: RestService
    {
        public async Task<ResultList<SkuListItem>> GetPrimarySchoolEducationSkuList()
        {
            return await GetResultsAsync<ResultList<SkuListItem>>("/skus?filter[education]=primary_school");
        }

        public async Task<ResultList<SkuListItem>> GetHighSchoolEducationSkuList()
        {
            return await GetResultsAsync<ResultList<SkuListItem>>("/skus?filter[education]=secondary_school");
        }

        public async Task<ResultList<SkuListItem>> GetUniversityEducationSkuList()
        {
            // University products are requested with the students value, and
            // GetHighSchoolEducationSkuList uses secondary_school, so the method names differ from
            // the query values.
            return await GetResultsAsync<ResultList<SkuListItem>>("/skus?filter[education]=students");
        }

        public async Task<ResultList<SkuListItem>> GetTeachersSkuList()
        {
            return await GetResultsAsync<ResultList<SkuListItem>>("/skus?filter[education]=teachers");
        }
    }
}
