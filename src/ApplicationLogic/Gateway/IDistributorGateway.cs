/*
 * Port to the distributor side. It loads the distributor collection, and it sends the converted
 * cart items to a chosen set of distributors in one call.
 */
using QualaFen.Portable.ApplicationLogic.UseCases;
using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess;
using QualaFen.Portable.Domain.Distributor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.Gateway
{
    public interface IDistributorGateway
    {
        Task<DistributorCollection> GetDistributorsAsync();

        Task SendToDistributorsAsync(DistributorCollectionOutput distributors, List<CartItemOutput> cartOutputList);
    }
}
