/*
 * Loads the distributors through the distributor gateway and wraps them in output objects for the
 * caller.
 */
using QualaFen.Portable.ApplicationLogic.Gateway;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.GetDistributor
{
    public class GetDistributorsUseCase : IGetDistributorsUseCase
    {
        private readonly IDistributorGateway _distributorGateway;

        public GetDistributorsUseCase(IDistributorGateway distributorGateway)
        {
            _distributorGateway = distributorGateway;
        }

        public async Task<DistributorCollectionOutput> Execute()
        {
            var distributors = await _distributorGateway.GetDistributorsAsync();

            // Only a null result counts as missing. An empty collection passes and yields an
            // output with no entries.
            if(distributors == null)
            {
                throw new DistributorsNotFoundException("Distributors could not be found.");
            }

            return new DistributorCollectionOutput(distributors);
        }
    }
}
