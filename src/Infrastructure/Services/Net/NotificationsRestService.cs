/*
 * Fetches the latest notifications as a result list from the notifications path through the
 * inherited GetResultsAsync.
 */
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    internal class NotificationsRestService: RestService
    {
        public async Task<ResultList<Notification>> GetLatestNotifications()
        {
            return await GetResultsAsync<ResultList<Notification>>("/notifications");
        }
    }
}
