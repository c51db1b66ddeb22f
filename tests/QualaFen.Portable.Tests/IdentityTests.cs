/*
 * Checks that Identity.FromAccount falls back to unknown for the user id and email when id_token
 * holds the access token's value, and for the user id when id_token is missing.
 */
using QualaFen.Portable.Infrastructure.Services.Auth;
using Xunit;

namespace QualaFen.Portable.Tests
{
    [Collection("server")]
    public class IdentityTests
    {
        [Fact]
        public void IdTokenWithoutSubOrMissingLeavesUnknown()
        {
            TestHost.SignIn(TestHost.StartApp(), "anna@example.com");
            var account = AuthenticationState.Account;
            account.Properties["id_token"] = account.Properties["access_token"];

            var identity = Identity.FromAccount(account);

            Assert.Equal("unknown", identity.UserId);
            Assert.Equal("unknown", identity.Email);

            account.Properties.Remove("id_token");
            Assert.Equal("unknown", Identity.FromAccount(account).UserId);
            // Clears the shared account so later tests start signed out.
            AuthenticationState.Account = null;
        }
    }
}
