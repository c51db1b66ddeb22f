/*
 * Contract that takes a cart item's Guid and asynchronously returns a CartItemOutput.
 */
using System;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Shopping.DecreaseAmountOfCartItem
{
    public interface IDecreaseAmountOfCartItemByOneUseCase
    {
        Task<CartItemOutput> Execute(Guid cartItemId);
    }
}
