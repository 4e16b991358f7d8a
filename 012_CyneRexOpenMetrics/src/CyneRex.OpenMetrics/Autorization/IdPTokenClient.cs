using System.IdentityModel.Tokens.Jwt;
using Newtonsoft.Json.Linq;

namespace CyneRex.OpenMetrics.Autorization
{
    // Requests JWTs from the identity provider's token endpoint (OAuth 2.0 client-credentials and password grants).
    internal sealed class IdPTokenClient(HttpClient httpClient, IUriResolver uriResolver) : IJwtTokenSource
    {
        public Task<JwtSecurityToken> RequestToken(ClientTokenRequest request, CancellationToken cancellationToken)
        {
            return Send(cancellationToken, ("grant_type", "client_credentials"), ("client_id", request.ClientId),
                ("client_secret", request.ClientSecret), ("scope", request.Scope));
        }

        public Task<JwtSecurityToken> RequestToken(PasswordTokenRequest request, CancellationToken cancellationToken)
        {
            return Send(cancellationToken, ("grant_type", "password"), ("username", request.UserName), ("password", request.Password));
        }

        public Task<JwtSecurityToken> RequestTokenWithCredentials(PasswordTokenRequest request, string clientId, string clientSecret, string scope, CancellationToken cancellationToken)
        {
            return Send(cancellationToken, ("grant_type", "password"), ("username", request.UserName), ("password", request.Password),
                ("client_id", clientId), ("client_secret", clientSecret), ("scope", scope));
        }

        private async Task<JwtSecurityToken> Send(CancellationToken cancellationToken, params (string Name, string? Value)[] form)
        {
            using var content = new FormUrlEncodedContent(form.Where(field => field.Value != null)
                .Select(field => new KeyValuePair<string, string>(field.Name, field.Value!)));
            using var response = await httpClient.PostAsync(uriResolver.Get(ResolveRequest.Token), content, cancellationToken);
            response.EnsureSuccessStatusCode();
            var body = JObject.Parse(await response.Content.ReadAsStringAsync(cancellationToken));
            return new JwtSecurityToken((string)body["access_token"]!);
        }
    }
}
