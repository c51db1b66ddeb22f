using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Auth;
namespace QualaFen.Portable.Infrastructure.Services.Auth
{
/// <summary>
/// Converts and holds identity data from Xamarin.Auth.Account.
/// </summary>
    public class Identity
    {
        /// <summary>
        /// Instantiates a new identity from the passed Accounts account.
        /// </summary>
        /// <param name="account">The passed accounts data.</param>
        /// <returns>The instance of a newly created Identity instance</returns>
        public static Identity FromAccount(Account account)
        {
            if (account == null)
                return null;
            
            
            // Missing keys leave their variable null, so every later parse of that value must cope
            // with null.
            account.Properties.TryGetValue("access_token", out var accessToken);
            account.Properties.TryGetValue("expires_in", out var expiresIn);
            account.Properties.TryGetValue("created_at", out var createdAt);
            account.Properties.TryGetValue("refresh_token", out var refreshToken);
            account.Properties.TryGetValue("id_token", out var idToken);

            // Both values are whole seconds, so the sum is the Unix second of expiry; created_at
            // 1000 plus expires_in 3600 gives 4600. A missing or non-numeric value throws here,
            // before any token is read.
            var expiryDate = int.Parse(createdAt) + int.Parse(expiresIn);
            // Both tokens are only decoded here, not validated, and a malformed token throws out
            // of this method. A missing id token stays null, so both fields below stay "unknown".
            var accessTokenJwt = Parse(accessToken);
            var idTokenJwt = idToken == null ? null : Parse(idToken);

            // These placeholders stay if the claims cannot be read, so sign-in still yields an
            // identity.
            var userId = "unknown";
            var email = "unknown";
            try
            {
                // If the id token has no "sub" claim, First throws and the email is never read, so
                // both fields stay "unknown".
                userId = GetUserIdFromToken(idTokenJwt);
                // The email comes from a "user" object inside the access token payload, not from
                // the id token.
                email = ((JObject)accessTokenJwt.Payload["user"]).GetValue("email").ToString();
            } catch (Exception e)
            {
                // The same message is written whether the id token or the email lookup failed.
                Console.WriteLine("Could not read user id from idToken:");
                Console.WriteLine(e.Message);
            }

            var identity = new Identity(accessToken, expiryDate, refreshToken)
            {
                UserId = userId,
                IdToken = idToken,
                Email = email
            };

            return identity;
        }

/// <summary>
/// Initializes a new instance of the <see cref="Identity"/> class.
/// </summary>
/// <param name="accessToken">The access token.</param>
/// <param name="expiryDate">The expiry date.</param>
/// <param name="refresh_token">The refresh Token.</param>
        public Identity(string accessToken, int expiryDate, string refresh_token)
        {
            AccessToken = accessToken;
            RefreshToken = refresh_token;
            ExpiryDateUnix = expiryDate;
        }

/// <summary>
/// Gets the access token.
/// </summary>
/// <value>The access token.</value>
        public string AccessToken { get; private set; }
/// <summary>
/// Gets the expiry date.
/// </summary>
/// <value>The expiry date.</value>
        public int ExpiryDateUnix { get; private set; }
/// <summary>
/// Gets the refresh token.
/// </summary>
/// <value>The refresh token.</value>
        public string RefreshToken { get; private set; }
/// <summary>
/// Gets the user identifier.
/// </summary>
/// <value>The user identifier.</value>
        public string UserId { get; set; }
/// <summary>
/// Gets the email.
/// </summary>
/// <value>The email.</value>
        public string Email { get; set; }
/// <summary>
/// Gets the identifier token.
/// </summary>
/// <value>The identifier token.</value>
        public string IdToken { get; set; }
/// <summary>
/// Gets a value indicating whether this instance is expired.
/// </summary>
/// <value><c>true</c> if this instance is expired; otherwise, <c>false</c>.</value>
        public bool IsExpired => ExpiryDateUnix <= UnixTimeNow();
/// <summary>
/// Unixes the time now.
/// </summary>
/// <returns>The time now.</returns>
        private static int UnixTimeNow() => (int)(DateTime.UtcNow
                - DateTime.Parse("01.01.1970 0:00:00"))
            .TotalSeconds;
/// <summary>
/// Gets the user identifier from token.
/// </summary>
/// <returns>The user identifier from token.</returns>
/// <param name="token">Token.</param>
        public static string GetUserIdFromToken(JwtSecurityToken token)
            => token.Claims.First(claim => claim.Type == "sub").Value;

/// <summary>
/// Parses the specified jwt token.
/// </summary>
/// <returns>The parse.</returns>
/// <param name="jwtToken">Jwt token.</param>
        public static JwtSecurityToken Parse(string jwtToken)
            => new JwtSecurityTokenHandler().ReadJwtToken(jwtToken);
    }
}
