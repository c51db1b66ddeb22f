/*
 * Declares the write side of cart item storage: asynchronous add, update and remove of one
 * CartItem, plus clearing the repository.
 */
using System.Threading.Tasks;
using QualaFen.Portable.Domain.Cart;

namespace QualaFen.Portable.ApplicationLogic.Repositories
{
    public interface ICartItemWriteOnlyRepository
    {
        Task AddAsync(CartItem cartItem);

        Task UpdateAsync(CartItem cartItem);

        Task RemoveAsync(CartItem cartItem);

        Task ClearRepository();
    }
}
