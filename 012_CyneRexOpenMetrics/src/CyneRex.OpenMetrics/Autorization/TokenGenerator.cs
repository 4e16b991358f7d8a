using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace CyneRex.OpenMetrics.Autorization
{
    // The bearer token of the signed-in user, from the identity provider's password grant. The Credentials settings
    // override the stored sign-in; without either there is no token (null). A token is kept in the memory cache
    // until a minute before it expires.
    internal sealed class TokenGenerator(IServiceScopeFactory scopeFactory, IMemoryCache cache, IOptions<CredentialsOptions> credentials) : ITokenGenerator
    {
        private const string CacheKey = nameof(TokenGenerator);

        public async Task<string> GetToken()
        {
            if (cache.TryGetValue(CacheKey, out string? token))
            {
                return token!;
            }

            var login = credentials.Value.LoginOverride;
            var password = credentials.Value.PasswordHashOverride;
            if (string.IsNullOrEmpty(login) && !Global.UserAuthInfo.GetAuthInfoFromRegistry("CyneRex", out login, out password))
            {
                return null!;
            }

            // The token source is scoped and this generator a singleton: it takes the source from a scope of its own.
            using var scope = scopeFactory.CreateScope();
            var jwt = await scope.ServiceProvider.GetRequiredService<IJwtTokenSource>()
                .RequestToken(new PasswordTokenRequest { UserName = login!, Password = password! }, CancellationToken.None);
            return cache.Set(CacheKey, jwt.RawData, new DateTimeOffset(jwt.ValidTo).AddMinutes(-1));
        }
    }
}
