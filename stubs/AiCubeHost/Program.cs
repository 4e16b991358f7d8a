// Stand-in for the AI-cube agent host that serves the chat API's ZenvalorAvatar mode: POST /aicube/chat,
// POST /aicube/chat/stream (NDJSON progress lines, then one final or error line) and POST /cancel.
// It answers each turn with one chat completion from the OpenAI-compatible endpoint named in the request
// (serverEndpoint, modelId, token); it keeps no history and loads no tools from the MCP endpoints it is sent.
using System.Collections.Concurrent;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory }).Build();
var http = new HttpClient { Timeout = TimeSpan.FromMinutes(5) };
var running = new ConcurrentDictionary<string, CancellationTokenSource>();
var json = new JsonSerializerOptions(JsonSerializerDefaults.Web);

app.MapPost("/aicube/chat", async (HttpContext ctx) =>
{
    try
    {
        return Results.Json(new { reply = await RunTurnAsync(await ReadAsync(ctx), ctx.RequestAborted), success = true }, json);
    }
    catch (Exception ex)
    {
        return Results.Json(new { success = false, errorMessage = ex.Message }, json, statusCode: 500);
    }
});

app.MapPost("/aicube/chat/stream", async (HttpContext ctx) =>
{
    var turn = await ReadAsync(ctx);
    ctx.Response.ContentType = "application/x-ndjson; charset=utf-8";
    async Task Line(string type, string message) =>
        await ctx.Response.WriteAsync(JsonSerializer.Serialize(new { type, message, sessionId = (string?)turn["sessionId"] }, json) + "\n");
    await Line("progress", "Asking " + (string?)turn["modelId"]);
    try
    {
        await Line("final", await RunTurnAsync(turn, ctx.RequestAborted));
    }
    catch (Exception ex)
    {
        await Line("error", ex.Message);
    }
});

app.MapPost("/cancel", async (HttpContext ctx) =>
{
    if (running.TryGetValue((string?)(await ReadAsync(ctx))["sessionId"] ?? string.Empty, out var cts))
        cts.Cancel();
    return Results.Ok();
});

app.Run();

static async Task<JsonObject> ReadAsync(HttpContext ctx) =>
    JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync())!.AsObject();

async Task<string> RunTurnAsync(JsonObject turn, CancellationToken aborted)
{
    var sessionId = (string?)turn["sessionId"] ?? string.Empty;
    using var cts = CancellationTokenSource.CreateLinkedTokenSource(aborted);
    running[sessionId] = cts;
    try
    {
        var endpoint = ((string?)turn["serverEndpoint"] ?? string.Empty).TrimEnd('/');
        if (!endpoint.EndsWith("/v1", StringComparison.OrdinalIgnoreCase))
            endpoint += "/v1";
        using var request = new HttpRequestMessage(HttpMethod.Post, endpoint + "/chat/completions")
        {
            Content = JsonContent.Create(new
            {
                model = (string?)turn["modelId"],
                messages = new[] { new { role = "user", content = (string?)turn["userMessage"] } },
            }),
        };
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", (string?)turn["token"]);
        using var response = await http.SendAsync(request, cts.Token);
        var body = JsonNode.Parse(await response.Content.ReadAsStringAsync(cts.Token));
        if (!response.IsSuccessStatusCode)
            throw new InvalidOperationException((string?)body?["error"]?["message"] ?? response.StatusCode.ToString());
        return (string?)body?["choices"]?[0]?["message"]?["content"] ?? string.Empty;
    }
    finally
    {
        running.TryRemove(new KeyValuePair<string, CancellationTokenSource>(sessionId, cts));
    }
}
