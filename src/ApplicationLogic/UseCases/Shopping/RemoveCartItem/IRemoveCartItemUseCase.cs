/*
 * Contract that takes a cart item's Guid and asynchronously returns a Guid.
 */
using System;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Shopping.RemoveCartItem
{
    public interface IRemoveCartItemUseCase
    {
        Task<Guid> Execute(Guid cartItemId);
    }
}
