// Stand-in for Xamarin.Auth's login presenter, the sign-in web page and the sign-in service
// (neither is rebuilt): the user named by QUALAFEN_LOGIN_USER signs in at once and gets what a
// token endpoint returns, with unsigned tokens; with no user set the sign-in is refused.
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        public void Login(Authenticator authenticator)
        {
            var user = Environment.GetEnvironmentVariable("QUALAFEN_LOGIN_USER");
            if (string.IsNullOrEmpty(user))
            {
                authenticator.OnError();
                return;
            }

            authenticator.OnSucceeded(new Account(new Dictionary<string, string>
            {
                { "access_token", Jwt(new { user = new { email = user } }) },
                { "id_token", Jwt(new { sub = user }) },
                { "created_at", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() },
                { "expires_in", "3600" },
                { "refresh_token", Guid.NewGuid().ToString("N") }
            }));
        }

        static string Jwt(object payload) =>
            Base64Url(new { alg = "none", typ = "JWT" }) + "." + Base64Url(payload) + ".";

        static string Base64Url(object json) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(json)))
                .TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
