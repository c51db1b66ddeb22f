/*
 * Asks the server to send a generated file, either to the current user or to a named recipient.
 * Any exception from the POST becomes a false result.
 */
using System;
using System.Threading.Tasks;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public class FileRestService : RestService, IFileRestService
    {
        /// <summary>
        /// Send file to me
        /// </summary>
        /// <returns><c>true</c>, if file was generated and sent, <c>false</c> otherwise.</returns>
        public async Task<bool> SendFileToMe()
        {
            try
            {
                await PostAsync("files/send_to_me");
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public async Task<bool> SendFileTo(string recipient)
        {
            try
            {
                // The anonymous object is posted as the body, with a single recipient property
                // that holds the given value.
                await PostAsync("files/send_to", new { recipient });
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }
    }
}
