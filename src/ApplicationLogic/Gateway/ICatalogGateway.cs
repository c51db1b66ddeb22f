/*
 * Port that fetches the SKUs listed as accessories for a given platform identifier.
 */
using QualaFen.Portable.Domain.Cart;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.Gateway
{
    public interface ICatalogGateway
    {
        Task<List<Sku>> GetAccessoriesForPlatform(int platformId);
    }
}
