/*
 * Port that hands the converted list of cart items on, for delivery to the user.
 */
using QualaFen.Portable.ApplicationLogic.UseCases;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.Gateway
{
    public interface ICartGateway
    {
        Task SendToMeAsync(IList<CartItemOutput> cart);
    }
}
