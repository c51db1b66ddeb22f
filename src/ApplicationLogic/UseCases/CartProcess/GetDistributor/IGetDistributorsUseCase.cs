/*
 * Contract for a use case that takes no input and asynchronously yields a
 * DistributorCollectionOutput.
 */
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.GetDistributor
{
    public interface IGetDistributorsUseCase
    {
        Task<DistributorCollectionOutput> Execute();
    }
}
