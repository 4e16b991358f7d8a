/*
 * Asynchronous JWT source with three request forms: a client request, a password request, and a
 * password request plus an explicit client id, secret and scope. Each form takes a cancellation
 * token.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Threading;
using System.Threading.Tasks;

internal interface IJwtTokenSource
{
    Task<JwtSecurityToken> RequestToken(ClientTokenRequest request, CancellationToken cancellationToken);

    Task<JwtSecurityToken> RequestToken(PasswordTokenRequest request, CancellationToken cancellationToken);

    Task<JwtSecurityToken> RequestTokenWithCredentials(PasswordTokenRequest request, string clientId, string clientSecret, string scope, CancellationToken cancellationToken);
}
