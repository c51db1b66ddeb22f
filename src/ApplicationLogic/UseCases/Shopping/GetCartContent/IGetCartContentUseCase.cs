/*
 * Contract that asynchronously returns the cart content as a list of CartItemOutput values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Shopping.GetCartContent
{
    public interface IGetCartContentUseCase
    {
        Task<IList<CartItemOutput>> Execute();
    }
}
