// Requests of the identity-provider client (IJwtTokenSource, IUriResolver).
internal sealed class ClientTokenRequest
{
    public string ClientId { get; set; } = null!;
    public string ClientSecret { get; set; } = null!;
    public string? Scope { get; set; }
}

internal sealed class PasswordTokenRequest
{
    public string UserName { get; set; } = null!;
    public string Password { get; set; } = null!;
}

internal sealed class ResolveRequest(string path)
{
    // The OAuth 2.0 token endpoint, relative to the identity provider's address.
    public static readonly ResolveRequest Token = new("connect/token");

    public string Path { get; } = path;
}
