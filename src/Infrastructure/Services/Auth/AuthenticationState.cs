/*
 * Static fields share the current authenticator and account across the app; Identity is rebuilt
 * from Account on each read.
 */
using Xamarin.Auth;

namespace QualaFen.Portable.Infrastructure.Services.Auth
{
    public class AuthenticationState
    {
        public static OAuth2Authenticator Authenticator;

        public static Account Account;

        public static Identity Identity => Identity.FromAccount(Account);
    }
}
