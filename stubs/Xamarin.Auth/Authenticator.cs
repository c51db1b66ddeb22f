// Stand-in for Xamarin.Auth's authenticators: they only carry the Completed and Error events,
// which the login presenter stand-in raises.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Auth
{
    public delegate Task<string> GetUsernameAsyncFunc(IDictionary<string, string> accountProperties);

    public abstract class Authenticator
    {
        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        internal void OnSucceeded(Account account) => Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));

        internal void OnError() => Error?.Invoke(this, new AuthenticatorErrorEventArgs());
    }

    public class OAuth2Authenticator : Authenticator
    {
        /// <summary>
        /// This stub ignores every argument. Xamarin.Auth uses them to build and run the OAuth 2
        /// sign-in.
        /// </summary>
        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl,
            Uri accessTokenUrl, GetUsernameAsyncFunc getUsernameAsync, bool isUsingNativeUI)
        {
        }
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        internal AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        public bool IsAuthenticated => Account != null;
        public Account Account { get; }
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
    }
}
