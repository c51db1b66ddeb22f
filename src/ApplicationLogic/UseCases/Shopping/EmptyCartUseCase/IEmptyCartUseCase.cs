/*
 * Contract with one parameterless asynchronous operation and a CartEmptied event for subscribers.
 */
using System;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Shopping.EmptyCartUseCase
{
    public interface IEmptyCartUseCase
    {
        event EventHandler CartEmptied;

        Task ExecuteAsync();
    }
}
