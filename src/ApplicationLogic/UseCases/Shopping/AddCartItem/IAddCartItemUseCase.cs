/*
 * Contract that takes a Sku asynchronously and exposes a CartItemAdded event for subscribers.
 */
using System;
using System.Threading.Tasks;
using QualaFen.Portable.Domain.Cart;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Shopping.AddCartItem
{
    public interface IAddCartItemUseCase
    {
        event EventHandler CartItemAdded;

        Task Execute(Sku sku);
    }
}
