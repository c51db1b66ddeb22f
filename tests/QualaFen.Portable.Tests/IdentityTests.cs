using QualaFen.Portable.Infrastructure.Services.Auth;
using Xunit;

namespace QualaFen.Portable.Tests
{
    public class IdentityTests
    {
        [Fact]
        public void UserIdEmailAndExpiryComeFromTheTokens()
        {
            var account = TestHost.SignIn("anna@example.com");

            var identity = Identity.FromAccount(account);

            Assert.Equal("anna@example.com", identity.UserId);
            Assert.Equal("anna@example.com", identity.Email);
            Assert.Equal(int.Parse(account.Properties["created_at"]) + 3600, identity.ExpiryDateUnix);
        }

        [Fact]
        public void IdTokenWithoutSubLeavesUnknown()
        {
            var account = TestHost.SignIn("anna@example.com");
            account.Properties["id_token"] = account.Properties["access_token"];

            var identity = Identity.FromAccount(account);

            Assert.Equal("unknown", identity.UserId);
            Assert.Equal("unknown", identity.Email);
        }
    }
}
