using System;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.Services.Net
{
    /// <summary>
    /// Reads news items and single news details from the news endpoint.
    /// </summary>
    public class NewsRestService : RestService
    {
        /// <summary>
        /// Gets list of news
        /// </summary>
        /// <returns>The list of news</returns>
        public async Task<ResultList<News>> GetNewsList()
        {
            return await GetResultsAsync<ResultList<News>>("/news");
        }

        /// <summary>
        /// Gets specific news.
        /// </summary>
        /// <param name="newsId">The ID of the specific news.</param>
        /// <returns>The specific news.</returns>
        public async Task<NewsDetails> GetNewsDetails(int newsId)
        {
            // The ID is placed directly into the path, so a value of zero or below is still sent
            // as given.
            return await GetResultsAsync<NewsDetails>($"/news/{newsId}");
        }
    }
}
