/*
 * Contract mapping a platform's integer id to an AccessoriesOutPut, produced asynchronously.
 */
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Catalog.GetAccessoryFromPlatform
{
    public interface GetAccessoriesOfPlatform
    {
        Task<AccessoriesOutPut> ExecuteAsync(int platformId);
    }
}
