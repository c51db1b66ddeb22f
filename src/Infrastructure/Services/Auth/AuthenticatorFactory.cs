/*
 * Builds a new Xamarin.Auth OAuth2 authenticator from the values in AuthConfig, requesting the
 * OpenID Connect identity scopes.
 */
using System;
using Xamarin.Auth;

namespace QualaFen.Portable.Infrastructure.Services.Auth
{
    class AuthenticatorFactory
    {
        public static OAuth2Authenticator CreateOAuth2Authenticator()
        {
            var clientId = AuthConfig.CLIENT_ID;
            // Scopes are separated by spaces, as OAuth 2.0 requires.
            var scope = "openid profile email address";
            var authorizationUri = new Uri(AuthConfig.AUTHORIZATION_ENDPOINT);
            var redirectUri = new Uri(AuthConfig.REDIRECT_URI);
            var accessTokenUri = new Uri(AuthConfig.TOKEN_ENDPOINT);

            // No client secret or username callback is passed, and the final false turns off the
            // native browser UI.
            OAuth2Authenticator authenticator = new OAuth2Authenticator(
                clientId,
                null,
                scope,
                authorizationUri,
                redirectUri,
                accessTokenUri,
                null,
                false
            );

            return authenticator;
        }
    }
}
