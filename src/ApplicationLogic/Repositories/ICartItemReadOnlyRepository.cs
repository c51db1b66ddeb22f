/*
 * Read side of the cart store. It fetches one cart item by its Guid, or all items at once.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using QualaFen.Portable.Domain.Cart;

namespace QualaFen.Portable.ApplicationLogic.Repositories
{
    public interface ICartItemReadOnlyRepository
    {
        Task<CartItem> GetAsync(Guid id);

        Task<IList<CartItem>> GetAllAsync();
    }
}
