/*
 * Fetches the accessory SKUs for a platform through the catalog gateway and returns them as a
 * read-only view. GetAccessoryForPlatformUseCase does the lookup, and AccessoriesOutPut wraps the
 * list that comes back.
 */
using QualaFen.Portable.ApplicationLogic.Gateway;
using QualaFen.Portable.Domain.Cart;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Catalog.GetAccessoryFromPlatform
{
    public class AccessoriesOutPut
    {
        public AccessoriesOutPut(List<Sku> accessories) {
            // ReadOnlyCollection wraps the list without copying it, so any later change to that
            // list shows through Items.
            Items = new ReadOnlyCollection<Sku>(accessories);
        }

        public ReadOnlyCollection<Sku> Items { get; }
    }

    public class GetAccessoryForPlatformUseCase : GetAccessoriesOfPlatform
    {
        private readonly ICatalogGateway _catalogGateway;

        public GetAccessoryForPlatformUseCase(ICatalogGateway catalogGateway)
        {
            _catalogGateway = catalogGateway;
        }

        public async Task<AccessoriesOutPut> ExecuteAsync(int platformId)
        {
            var accessories = await _catalogGateway.GetAccessoriesForPlatform(platformId);

            // An empty list is returned as an empty result. Only null throws.
            if(accessories == null)
            {
                throw new AccessoriesNotFoundException("Platform does not exist or could not find any accessories for it.");
            }

            return new AccessoriesOutPut(accessories);
        }
    }
}
