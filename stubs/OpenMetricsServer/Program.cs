// Stand-in for the three servers that the metrics library (012) sends to, for runs and tests here:
// - the Amplitude HTTP API: POST /2/httpapi takes {api_key, events, options} under the API key of its settings;
// - the identity provider: POST /connect/token issues signed JWTs for the password grant (users of its settings)
//   and the client-credentials grant (clients of its settings);
// - an OTLP collector: POST /v1/metrics takes metrics over http/protobuf and sums each metric's data points; the
//   user is the subject of a valid bearer token from this token issuer, if one came.
// What it takes is printed and kept in memory; GET on /2/httpapi and /v1/metrics lists it.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using System.Text.Json.Nodes;
using Google.Protobuf;
using Microsoft.IdentityModel.Tokens;

var app = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory }).Build();
var config = app.Configuration;
var log = app.Logger;
var signingKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(config["Tokens:SigningKey"]!));
var jwtHandler = new JwtSecurityTokenHandler { MapInboundClaims = false };
var packets = new List<JsonArray>();
var metrics = new List<object>();

app.MapPost("/2/httpapi", async (HttpContext http) =>
{
    var body = JsonNode.Parse(await new StreamReader(http.Request.Body).ReadToEndAsync());
    if ((string?)body?["api_key"] != config["Amplitude:ApiKey"])
        return Results.Json(new { code = 400, error = "Invalid API key" }, statusCode: 400);
    var events = body!["events"] as JsonArray;
    if (events is null || events.Count == 0 || events.Any(e => string.IsNullOrEmpty((string?)e?["event_type"])
            || string.IsNullOrEmpty((string?)e?["user_id"] ?? (string?)e?["device_id"])))
        return Results.Json(new { code = 400, error = "Each event needs an event_type and a user_id or device_id" }, statusCode: 400);
    lock (packets) packets.Add(events);
    log.LogInformation("Amplitude: {Count} events: {Types}", events.Count, string.Join(", ", events.Select(e => (string?)e!["event_type"])));
    return Results.Json(new { code = 200, events_ingested = events.Count, payload_size_bytes = http.Request.ContentLength,
        server_upload_time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
});
app.MapGet("/2/httpapi", () => { lock (packets) return Results.Json(packets.ToList()); });

app.MapPost("/connect/token", async (HttpContext http) =>
{
    var form = await http.Request.ReadFormAsync();
    string? Known(string section, string name, string secret) =>
        !string.IsNullOrEmpty(name) && config[$"{section}:{name}"] is { } stored && stored == secret ? name : null;
    var subject = (string?)form["grant_type"] switch
    {
        "password" => Known("Users", form["username"].ToString(), form["password"].ToString()),
        "client_credentials" => Known("Clients", form["client_id"].ToString(), form["client_secret"].ToString()),
        _ => null,
    };
    if (subject is null)
        return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
    var lifetime = TimeSpan.FromMinutes(config.GetValue("Tokens:Minutes", 60));
    var token = new JwtSecurityToken(claims: [new Claim("sub", subject), new Claim("jti", Guid.NewGuid().ToString("N"))],
        expires: DateTime.UtcNow + lifetime, signingCredentials: new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256));
    log.LogInformation("Token issued to {Subject}", subject);
    return Results.Json(new { access_token = jwtHandler.WriteToken(token), token_type = "Bearer", expires_in = (int)lifetime.TotalSeconds });
});

app.MapPost("/v1/metrics", async (HttpContext http) =>
{
    var user = BearerSubject(http.Request.Headers.Authorization.ToString());
    using var body = new MemoryStream();
    await http.Request.Body.CopyToAsync(body);
    var received = ReadMetrics(ByteString.CopyFrom(body.ToArray())).Select(m => new { scope = m.Scope, name = m.Name, value = m.Value, user }).ToList();
    lock (metrics) metrics.AddRange(received);
    foreach (var m in received) log.LogInformation("OTLP: {Scope} {Name} = {Value} (user {User})", m.scope, m.name, m.value, m.user ?? "none");
    return Results.Bytes([], "application/x-protobuf");
});
app.MapGet("/v1/metrics", () => { lock (metrics) return Results.Json(metrics.ToList()); });

app.Run();

string? BearerSubject(string authorization)
{
    if (!authorization.StartsWith("Bearer ")) return null;
    try
    {
        jwtHandler.ValidateToken(authorization["Bearer ".Length..], new TokenValidationParameters
        {
            IssuerSigningKey = signingKey, ValidateIssuer = false, ValidateAudience = false,
        }, out var token);
        return ((JwtSecurityToken)token).Subject;
    }
    catch (SecurityTokenException) { return null; }
}

// ExportMetricsServiceRequest: resource_metrics(1) > scope_metrics(2) > scope(1).name(1) and metrics(2);
// a metric's name(1) and its gauge(5) or sum(7) > data_points(1) > as_double(4) or as_int(6).
static IEnumerable<(string Scope, string Name, double Value)> ReadMetrics(ByteString request) =>
    from resource in Messages(request, 1)
    from scopeMetrics in Messages(resource, 2)
    let scope = Messages(scopeMetrics, 1).Select(s => Text(s, 1)).FirstOrDefault() ?? ""
    from metric in Messages(scopeMetrics, 2)
    select (scope, Text(metric, 1), Messages(metric, 5).Concat(Messages(metric, 7)).SelectMany(data => Messages(data, 1)).Sum(PointValue));

static double PointValue(ByteString point) =>
    Fields(point).Where(f => f.Number is 4 or 6).Sum(f => f.Number == 4 ? BitConverter.UInt64BitsToDouble((ulong)f.Value) : (long)(ulong)f.Value);

static IEnumerable<ByteString> Messages(ByteString message, int number) =>
    Fields(message).Where(f => f.Number == number && f.Value is ByteString).Select(f => (ByteString)f.Value);

static string Text(ByteString message, int number) => Messages(message, number).Select(s => s.ToStringUtf8()).FirstOrDefault() ?? "";

static List<(int Number, object Value)> Fields(ByteString message)
{
    var input = message.CreateCodedInput();
    var fields = new List<(int, object)>();
    for (uint tag; (tag = input.ReadTag()) != 0;)
    {
        fields.Add((WireFormat.GetTagFieldNumber(tag), WireFormat.GetTagWireType(tag) switch
        {
            WireFormat.WireType.LengthDelimited => input.ReadBytes(),
            WireFormat.WireType.Fixed64 => input.ReadFixed64(),
            WireFormat.WireType.Fixed32 => (ulong)input.ReadFixed32(),
            WireFormat.WireType.Varint => input.ReadUInt64(),
            var other => throw new InvalidDataException($"wire type {other}"),
        }));
    }
    return fields;
}
