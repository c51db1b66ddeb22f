/*
 * Fetches a SkuDetail asynchronously for an integer id.
 */
using QualaFen.Portable.MvvmApp.Misc.Models;
using System.Threading.Tasks;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public interface ISkuRestService
    {
        Task<SkuDetail> GetSkuAsync(int Id);
    }
}
