/*
 * Holds the OAuth settings for the login server as compile-time constants; the three endpoint
 * constants are built by appending paths to the shared base address, so changing BASE_URL moves
 * all of them.
 */
namespace QualaFen.Portable.Infrastructure.Services.Auth
{
    class AuthConfig
    {
        public const string BASE_URL = "https://login.shop.example";
        public const string CLIENT_ID = "YOUR_CLIENT_ID";
        public const string AUTHORIZATION_ENDPOINT = BASE_URL + "/oauth/authorize";
        public const string TOKEN_ENDPOINT = BASE_URL + "/oauth/token";
        public const string REQUEST_NEW_ACCOUNT_ENDPOINT = BASE_URL + "/users/confirmation/new";
        public const string REDIRECT_URI = "yourredirectscheme://oauth2redirect";
        public const string APP_NAME = "YOUR_APP_NAME";
        public const string IDP_PUB_KEY = "YOUR_IDP_PUBLIC_KEY_BASE64";
    }
}
