/*
 * Asynchronous file sending, either without a recipient or to a recipient string, each returning a
 * bool.
 */
using System.Threading.Tasks;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public interface IFileRestService
    {
        Task<bool> SendFileToMe();

        Task<bool> SendFileTo(string recipient);
    }
}
