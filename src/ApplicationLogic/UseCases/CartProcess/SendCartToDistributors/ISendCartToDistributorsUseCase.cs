/*
 * Contract for a use case that takes a DistributorCollection and completes asynchronously without
 * handing any result back to the caller.
 */
using System.Threading.Tasks;
using QualaFen.Portable.Domain.Distributor;

namespace QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToDistributors
{
    public interface ISendCartToDistributorsUseCase
    {
        Task ExecuteAsync(DistributorCollection distributorCollection);
    }
}
