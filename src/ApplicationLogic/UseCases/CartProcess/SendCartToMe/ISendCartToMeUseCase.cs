/*
 * Contract for a parameterless asynchronous use case that returns no value.
 */
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToMe
{
    public interface ISendCartToMeUseCase
    {
        Task ExecuteAsync();
    }
}
