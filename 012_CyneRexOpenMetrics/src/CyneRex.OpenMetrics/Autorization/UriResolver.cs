namespace CyneRex.OpenMetrics.Autorization
{
    // Resolves an identity-provider endpoint relative to the provider's address (the client's BaseAddress).
    internal sealed class UriResolver : IUriResolver
    {
        public Uri Get(ResolveRequest request)
        {
            return new Uri(request.Path, UriKind.Relative);
        }
    }
}
