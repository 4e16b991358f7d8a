using System.Text.Json;
using CyneRex.Tests.Support;

namespace CyneRex.Tests.Orchestrator;

/// <summary>The LLM stand-in and the orchestrator started by its own command line, logging to a temp folder.</summary>
public sealed class OrchestratorFixture : IDisposable
{
    public ServerProcess Llm { get; }
    public ServerProcess Orchestrator { get; }
    public string LogDir { get; } = Directory.CreateTempSubdirectory("orc-logs").FullName;
    public HttpClient Http { get; } = new() { Timeout = TimeSpan.FromSeconds(60) };

    public OrchestratorFixture()
    {
        Llm = StartLlm();
        Orchestrator = StartOrchestrator("--port={port}", "--log-dir=" + LogDir);
    }

    public static ServerProcess StartLlm() =>
        ServerProcess.Start(ServerProcess.Dll("stubs/LlmServer", "LlmServer"), "--urls", "http://127.0.0.1:{port}");

    public static ServerProcess StartOrchestrator(params string[] args) =>
        ServerProcess.Start(ServerProcess.Dll("016_CyneRexAIOrchestrator", "CyneRex.AI.Orchestrator"), args);

    public object Request(string sessionId, string message, string model = "stub-model", string endpoint = null, string[] mcpEndpoints = null) => new
    {
        sessionId,
        userMessage = message,
        modelId = model,
        token = "test-token",
        serverEndpoint = endpoint ?? Llm.BaseUrl,
        mcpEndpoints = mcpEndpoints ?? Array.Empty<string>(),
    };

    public Task<HttpResponseMessage> PostAsync(string path, object body) => PostAsync(Http, Orchestrator.BaseUrl + path, body);

    /// <summary>Posts JSON with a Content-Length, as the chat API does (a chunked body may be left unread and reset).</summary>
    public static Task<HttpResponseMessage> PostAsync(HttpClient http, string url, object body) =>
        http.PostAsync(url, new StringContent(JsonSerializer.Serialize(body), System.Text.Encoding.UTF8, "application/json"));

    /// <summary>The NDJSON lines of a streamed reply.</summary>
    public async Task<List<JsonElement>> StreamAsync(string path, object body)
    {
        var response = await PostAsync(path, body);
        var text = await response.Content.ReadAsStringAsync();
        return text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => JsonDocument.Parse(l).RootElement).ToList();
    }

    public void Dispose()
    {
        Orchestrator.Dispose();
        Llm.Dispose();
        Http.Dispose();
    }
}
