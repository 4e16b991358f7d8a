/*
 * Sends one assistant chat turn to AgentHost, either as a single POST whose JSON reply yields the
 * answer text or as a stream whose non-blank NDJSON lines are passed raw to an async callback.
 * Both paths build the same payload from the AiContext: session, message, model, token, server
 * endpoint, resolved MCP endpoints and seed messages. Each request is made once, without retries,
 * through one static client with a five-minute timeout. CancelAsync posts the session id to
 * AgentHost's cancel endpoint.
 */
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using CyneRex.AI.Abstracts.Dtos;
using CyneRex.AI.Chat.Api.Orchestration.Abstractions;
using CyneRex.AI.Chat.Api.Orchestration.Models;

namespace CyneRex.AI.Chat.Api.Orchestration.Runtimes;

public sealed class AssistantRuntime : IAssistantRuntime
{
    /// <summary>
    /// Static, so all instances share this client and its five-minute timeout; a request that
    /// exceeds it fails with a TaskCanceledException.
    /// </summary>
    private static readonly HttpClient _http = new() { Timeout = TimeSpan.FromMinutes(5) };
    private static readonly JsonSerializerOptions _jsonOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    private readonly Uri _assistantChatEndpoint;
    private readonly Uri _assistantChatStreamEndpoint;
    private readonly Uri _cancelEndpoint;
    private readonly string[] _mcpEndpoints;

    public AssistantRuntime(Uri agentHostBaseUrl, params Uri[] mcpEndpoints)
    {
        if (agentHostBaseUrl == null) throw new ArgumentNullException(nameof(agentHostBaseUrl));

        _assistantChatEndpoint = new Uri(agentHostBaseUrl, "assistant/chat");
        _assistantChatStreamEndpoint = new Uri(agentHostBaseUrl, "assistant/chat/stream");
        _cancelEndpoint = new Uri(agentHostBaseUrl, "cancel");
        // Unlike AiCubeRuntime, no MCP endpoint is required; a null array becomes empty, but a
        // null element would throw here.
        _mcpEndpoints = (mcpEndpoints ?? Array.Empty<Uri>())
            .Select(e => e.ToString())
            .ToArray();
    }

    /// <summary>
    /// Only session, model, token, server endpoint and seed messages are taken from the context;
    /// temperature, token limits and trace ids are not sent by this runtime.
    /// </summary>
    public Task<string> ExecuteAsync(AiContext context, string prompt, CancellationToken cancellationToken)
    {
        return HandleAsync(
            context.SessionId,
            prompt,
            context.Model,
            context.Token,
            context.ServerEndpoint,
            context.SeedMessages,
            cancellationToken);
    }

    public async Task CancelAsync(string sessionId, CancellationToken cancellationToken)
    {
        var jsonPayload = JsonSerializer.Serialize(new { sessionId }, _jsonOptions);
        using var content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");

        // The reply is neither read nor checked, so a non-success status does not throw.
        await _http.PostAsync(_cancelEndpoint, content, cancellationToken).ConfigureAwait(false);
    }

    public Uri OptionalRunnerMcpEndpoint { get; set; }

    // Streaming chat helper: proxies AgentHost's /assistant/chat/stream and forwards
    // each NDJSON progress line to onLine. Shares the direct http with HandleAsync.
    public async Task StreamAsync(
        AiContext context,
        string prompt,
        Func<string, Task> onLine,
        CancellationToken cancellationToken)
    {
        var jsonPayload = JsonSerializer.Serialize(
            BuildPayload(context.SessionId, prompt, context.Model, context.Token, context.ServerEndpoint, context.SeedMessages),
            _jsonOptions);

        using var request = new HttpRequestMessage(HttpMethod.Post, _assistantChatStreamEndpoint)
        {
            Content = new StringContent(jsonPayload, Encoding.UTF8, "application/json")
        };

        using var response = await _http.SendAsync(
            request,
            HttpCompletionOption.ResponseHeadersRead,
            cancellationToken).ConfigureAwait(false);

        response.EnsureSuccessStatusCode();

        using var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        using var reader = new StreamReader(stream, Encoding.UTF8);

        string line;
        // Each callback is awaited before the next line is read, so a slow consumer slows the
        // read; lines go out unparsed, final and error events included.
        while ((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
        {
            if (string.IsNullOrWhiteSpace(line))
                continue;

            await onLine(line).ConfigureAwait(false);
        }
    }

    private async Task<string> HandleAsync(
        string sessionId,
        string userMessage,
        string modelId,
        string token,
        string serverEndpoint,
        List<SeedMessageDto> seedMessages,
        CancellationToken ct)
    {
        var jsonPayload = JsonSerializer.Serialize(
            BuildPayload(sessionId, userMessage, modelId, token, serverEndpoint, seedMessages),
            _jsonOptions);

        using var content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");
        using var response = await _http.PostAsync(_assistantChatEndpoint, content, ct).ConfigureAwait(false);

        // A non-2xx status throws HttpRequestException before any body is parsed.
        response.EnsureSuccessStatusCode();

        var result = JsonSerializer.Deserialize<OrchestratorResponse>(
            await response.Content.ReadAsStringAsync().ConfigureAwait(false),
            _jsonOptions);

        // Success must be exactly true; a null body or Success false throws with AgentHost's
        // message or a default one.
        return result?.Success == true ? result.Reply ?? string.Empty :
            throw new InvalidOperationException(result?.ErrorMessage ?? "AgentHost returned a failure response.");
    }

    /// <summary>
    /// seedMessages defaults to null and is then serialized as a JSON null.
    /// </summary>
    private object BuildPayload(
        string sessionId,
        string userMessage,
        string modelId,
        string token,
        string serverEndpoint,
        List<SeedMessageDto> seedMessages = null) =>
        new
        {
            sessionId,
            userMessage,
            modelId,
            token,
            serverEndpoint,
            mcpEndpoints = McpEndpointResolver.Resolve(_mcpEndpoints, OptionalRunnerMcpEndpoint?.ToString()),
            seedMessages = seedMessages
        };
}
