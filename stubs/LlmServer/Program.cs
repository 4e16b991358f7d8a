// Stand-in for an OpenAI-compatible LLM provider: POST /v1/chat/completions (plain and streamed)
// and GET /v1/models, for the orchestrator and the chat API here. It is deterministic: it answers
// from the last user message; when tools are offered and that message names one of them (with JSON
// arguments, if any), it answers with that tool call, and after the tool's result it builds its
// final reply from that result. Models come from the "Models" setting; any other model is refused.
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

var app = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory }).Build();
var models = app.Configuration.GetSection("Models").Get<string[]>() ?? Array.Empty<string>();

app.MapGet("/v1/models", () => Results.Json(new
{
    @object = "list",
    data = models.Select(m => new { id = m, @object = "model", owned_by = "stub" }),
}));

app.MapPost("/v1/chat/completions", async (HttpContext http) =>
{
    var request = JsonNode.Parse(await new StreamReader(http.Request.Body).ReadToEndAsync())!.AsObject();
    var model = (string?)request["model"] ?? string.Empty;
    if (!models.Contains(model))
        return Results.Json(new { error = new { message = $"The model '{model}' does not exist", type = "invalid_request_error", code = "model_not_found" } }, statusCode: 404);

    var messages = request["messages"]!.AsArray().Select(m => m!.AsObject()).ToList();
    var (content, toolCall) = Answer(messages, request["tools"]?.AsArray());
    var promptTokens = messages.Sum(m => CountWords(Text(m["content"])));
    var completionTokens = CountWords(content);
    var usage = new { prompt_tokens = promptTokens, completion_tokens = completionTokens, total_tokens = promptTokens + completionTokens };
    var id = "chatcmpl-" + Guid.NewGuid().ToString("N");
    var created = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    var toolCalls = toolCall is null ? null : new[] { new { index = 0, id = "call_" + Guid.NewGuid().ToString("N")[..12], type = "function", function = toolCall } };
    var finish = toolCall is null ? "stop" : "tool_calls";

    if ((bool?)request["stream"] != true)
    {
        return Results.Json(new
        {
            id, @object = "chat.completion", created, model,
            choices = new[] { new { index = 0, message = new { role = "assistant", content, tool_calls = toolCalls }, finish_reason = finish } },
            usage,
        });
    }

    http.Response.ContentType = "text/event-stream";
    async Task Send(object chunk) => await http.Response.WriteAsync("data: " + JsonSerializer.Serialize(chunk) + "\n\n");
    await Send(new { id, @object = "chat.completion.chunk", created, model, choices = new[] { new { index = 0, delta = new { role = "assistant", content, tool_calls = toolCalls }, finish_reason = (string?)null } } });
    await Send(new { id, @object = "chat.completion.chunk", created, model, choices = new[] { new { index = 0, delta = new { }, finish_reason = finish } } });
    if ((bool?)request["stream_options"]?["include_usage"] == true)
        await Send(new { id, @object = "chat.completion.chunk", created, model, choices = Array.Empty<object>(), usage });
    await http.Response.WriteAsync("data: [DONE]\n\n");
    return Results.Empty;
});

app.Run();

static (string? Content, object? ToolCall) Answer(List<JsonObject> messages, JsonArray? tools)
{
    var last = messages[^1];
    if ((string?)last["role"] == "tool")
    {
        // Final reply from the results of the tool calls that the last assistant turn asked for.
        var calls = messages.LastOrDefault(m => m["tool_calls"] is JsonArray)?["tool_calls"]!.AsArray();
        var results = messages.Skip(messages.FindLastIndex(m => (string?)m["role"] != "tool") + 1)
            .Select(m => $"{calls?.FirstOrDefault(c => (string?)c!["id"] == (string?)m["tool_call_id"])?["function"]?["name"]} returned: {Text(m["content"])}");
        return (string.Join("\n", results), null);
    }

    var userText = Text(messages.Last(m => (string?)m["role"] == "user")["content"]);
    foreach (var tool in tools ?? new JsonArray())
    {
        var name = (string)tool!["function"]!["name"]!;
        var shortName = name[(name.LastIndexOfAny(new[] { '-', '.' }) + 1)..];
        if (!Regex.IsMatch(userText, $@"\b{Regex.Escape(shortName)}\b"))
            continue;
        var start = userText.IndexOf('{');
        var arguments = start >= 0 ? userText[start..(userText.LastIndexOf('}') + 1)] : "{}";
        return (null, new { name, arguments });
    }
    return ($"You said: {userText}", null);
}

static string Text(JsonNode? content) => content switch
{
    JsonArray parts => string.Concat(parts.Select(p => (string?)p?["text"])),
    JsonValue v when v.TryGetValue<string>(out var s) => s,
    _ => string.Empty,
};

static int CountWords(string? text) => string.IsNullOrWhiteSpace(text) ? 0 : text.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries).Length;
