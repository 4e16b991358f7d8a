using System.Net.Http.Headers;

namespace CyneRex.OpenMetrics.Autorization
{
    // Adds the bearer token of ITokenGenerator to outgoing requests. Requests to the identity provider's token
    // endpoint go without one: they are how the token is got.
    internal class BearerTokenHandler(ITokenGenerator tokenGenerator, IUriResolver uriResolver) : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            await AddToken(request);
            return await base.SendAsync(request, cancellationToken);
        }

        // The OTLP exporter sends synchronously.
        protected override HttpResponseMessage Send(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            AddToken(request).GetAwaiter().GetResult();
            return base.Send(request, cancellationToken);
        }

        private async Task AddToken(HttpRequestMessage request)
        {
            if (request.RequestUri!.AbsolutePath.EndsWith(uriResolver.Get(ResolveRequest.Token).OriginalString))
            {
                return;
            }

            var token = await tokenGenerator.GetToken();
            if (token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
        }
    }

    // The same handler on the OTLP exporter's client (AddOtlpAuth).
    internal sealed class AuthHeaderHandler(ITokenGenerator tokenGenerator, IUriResolver uriResolver) : BearerTokenHandler(tokenGenerator, uriResolver);
}
