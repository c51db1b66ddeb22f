using System;
using QualaFen.Portable.Infrastructure.Services.Auth;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Xunit;

namespace QualaFen.Portable.Tests
{
    public class IdentityTests
    {
        /// <summary>Signs in as LoginPage does, with an authenticator built as AuthenticatorFactory builds it.</summary>
        static Account SignIn(string user)
        {
            var before = Environment.GetEnvironmentVariable("QUALAFEN_LOGIN_USER");
            Environment.SetEnvironmentVariable("QUALAFEN_LOGIN_USER", user);
            try
            {
                var authenticator = new OAuth2Authenticator("client", null, "openid profile email address",
                    new Uri("http://127.0.0.1/oauth/authorize"), new Uri("app://oauth2redirect"), new Uri("http://127.0.0.1/oauth/token"), null, false);
                Account account = null;
                authenticator.Completed += (s, e) => account = e.Account;
                new OAuthLoginPresenter().Login(authenticator);
                return account;
            }
            finally
            {
                Environment.SetEnvironmentVariable("QUALAFEN_LOGIN_USER", before);
            }
        }

        [Fact]
        public void UserIdEmailAndExpiryComeFromTheTokens()
        {
            var account = SignIn("anna@example.com");

            var identity = Identity.FromAccount(account);

            Assert.Equal("anna@example.com", identity.UserId);
            Assert.Equal("anna@example.com", identity.Email);
            Assert.Equal(int.Parse(account.Properties["created_at"]) + 3600, identity.ExpiryDateUnix);
        }

        [Fact]
        public void IdTokenWithoutSubLeavesUnknown()
        {
            var account = SignIn("anna@example.com");
            account.Properties["id_token"] = account.Properties["access_token"];

            var identity = Identity.FromAccount(account);

            Assert.Equal("unknown", identity.UserId);
            Assert.Equal("unknown", identity.Email);
        }
    }
}
