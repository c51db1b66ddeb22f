using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using QualaFen.Portable.Infrastructure.Services.Auth;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    /// <summary>
    /// Base of the REST services: paths are relative to BaseAddress, and a signed-in user's access
    /// token goes with every request. GET gives null on failure, POST throws.
    /// </summary>
    public abstract class RestService
    {
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// The API's base address; the host sets it.
        /// </summary>
        public static string BaseAddress { get; set; } = "https://api.shop.example/";

        protected async Task<T> GetResultsAsync<T>(string path)
        {
            try
            {
                using (var request = CreateRequest(HttpMethod.Get, path))
                using (var response = await Client.SendAsync(request))
                {
                    if (!response.IsSuccessStatusCode)
                        return default(T);

                    return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        protected Task PostAsync(string path)
        {
            return PostAsync(path, null);
        }

        /// <summary>
        /// Posts body as JSON; a null body sends no content.
        /// </summary>
        protected async Task PostAsync(string path, object body)
        {
            using (var request = CreateRequest(HttpMethod.Post, path))
            {
                if (body != null)
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

                using (var response = await Client.SendAsync(request))
                {
                    response.EnsureSuccessStatusCode();
                }
            }
        }

        /// <summary>
        /// "" for no parameters, else "?k=v&amp;k=v" with every value of a key; keys are written
        /// as they are (e.g. answers[]), values are escaped.
        /// </summary>
        protected string ToQueryString(NameValueCollection parameters)
        {
            if (parameters.Count == 0)
                return "";

            IEnumerable<string> pairs = parameters.AllKeys.SelectMany(key =>
                parameters.GetValues(key).Select(value => key + "=" + Uri.EscapeDataString(value)));
            return "?" + string.Join("&", pairs);
        }

        protected NameValueCollection ConvertIntListToNameValueCollection(List<int> values, string key)
        {
            var parameters = new NameValueCollection();
            values.ForEach(value => parameters.Add(key, value.ToString()));
            return parameters;
        }

        private static HttpRequestMessage CreateRequest(HttpMethod method, string path)
        {
            var request = new HttpRequestMessage(method, BaseAddress.TrimEnd('/') + "/" + path.TrimStart('/'));
            if (AuthenticationState.Account != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AuthenticationState.Identity.AccessToken);
            return request;
        }
    }
}
