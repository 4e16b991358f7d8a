// Stand-in for the usage-statistics API of the chat API's ChatUsageReporter: POST /api/statistics/chat
// keeps each chat-usage event it receives in memory, and GET /api/statistics/chat lists them in the order received.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory }).Build();
var events = new ConcurrentQueue<JsonNode>();

app.MapPost("/api/statistics/chat", async (HttpContext ctx) =>
{
    var evt = JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
    if (evt is not JsonObject)
        return Results.BadRequest();
    events.Enqueue(evt);
    return Results.Ok();
});

app.MapGet("/api/statistics/chat", () => Results.Json(events.ToArray()));

app.Run();
