using Microsoft.Extensions.Logging;
using Microsoft.SemanticKernel;
using Microsoft.SemanticKernel.Connectors.OpenAI;
using ModelContextProtocol.Client;
using System.Collections.Concurrent;
using CyneRex.AI.Orchestrator.Infrastructure.Interfaces;

namespace CyneRex.AI.Orchestrator.Infrastructure;

public class OrchestratorKernelFactory : IKernelFactory
{
    private readonly ILogger<OrchestratorKernelFactory> _logger;
    private readonly ConcurrentDictionary<string, SessionKernelInfo> _sessionKernels = new();

    private readonly OrchestratorEventLog _eventLog;

    public OrchestratorKernelFactory(ILogger<OrchestratorKernelFactory> logger = null, OrchestratorEventLog eventLog = null)
    {
        _logger = logger ?? Microsoft.Extensions.Logging.Abstractions.NullLogger<OrchestratorKernelFactory>.Instance;
        _eventLog = eventLog;
    }

    public async Task<SessionKernelInfo> GetOrRebuildKernelAsync(
        string sessionId, string modelId, string token, string serverEndpoint)
    {
        // Check for existing kernel
        if (_sessionKernels.TryGetValue(sessionId, out var existing) &&
            existing.ModelId == modelId && existing.ServerEndpoint == serverEndpoint && existing.Token == token)
        {
            return existing;
        }

        // Dispose old MCP clients
        if (existing?.McpClients != null)
        {
            _logger.LogInformation("Session {SessionId}: model/endpoint changed, disposing old MCP clients", sessionId);
            foreach (var client in existing.McpClients)
                await client.DisposeAsync().ConfigureAwait(false);
        }

        // Build new kernel with shared holder; progress channel filled in by caller post-load
        var progressHolder = new ProgressChannelHolder();
        var kernel = Build(modelId, token, serverEndpoint);
        kernel.AutoFunctionInvocationFilters.Add(new AssistantReadOnlyFilter(_logger));
        kernel.AutoFunctionInvocationFilters.Add(new ToolInvocationLoggingFilter(_logger, progressHolder, _eventLog));
        kernel.AutoFunctionInvocationFilters.Add(new IterationLimitFilter(64, _logger));

        _logger.LogInformation(
            "Session {SessionId}: kernel built for model {ModelId}, endpoint {Endpoint}",
            sessionId, modelId, serverEndpoint);

        var info = new SessionKernelInfo
        {
            Kernel = kernel,
            ModelId = modelId,
            ServerEndpoint = serverEndpoint,
            Token = token,
            ProgressHolder = progressHolder,
        };
        _sessionKernels[sessionId] = info;
        return info;
    }

    public async Task DisposeSessionAsync(string sessionId)
    {
        if (_sessionKernels.TryRemove(sessionId, out var info) && info.McpClients != null)
        {
            foreach (var client in info.McpClients)
                await client.DisposeAsync().ConfigureAwait(false);
        }
    }

    public Kernel Build(string modelId, string token, string serverEndpoint)
    {
        var builder = Kernel.CreateBuilder();

        if (IsStandardOpenAi(serverEndpoint))
        {
            // api.openai.com — start basic
            builder.AddOpenAIChatCompletion(modelId, apiKey: token);
        }
        else if (IsGeminiApi(serverEndpoint))
        {
            // generativelanguage.googleapis.com — Google's own OpenAI-compat surface.
            // Must explicitly route to Gemini's /v1beta/openai/ path; SK's default
            // client target is api.openai.com and would 401 or 404 on the URL.
            builder.AddOpenAIChatCompletion(modelId,
                endpoint: new Uri("https://generativelanguage.googleapis.com/v1beta/openai/"),
                apiKey: token);
        }
        else
        {
            // Custom endpoint (OpenRouter, Ollama, vLLM, etc.).
            // Pass a normalized https://host/v1/ base URL.
            builder.AddOpenAIChatCompletion(
                modelId,
                endpoint: NormalizeCustomEndpoint(serverEndpoint),
                apiKey: token);
        }

        return builder.Build();
    }

    /// <summary>True when the URL points at real OpenAI's api.openai.com host (scheme-agnostic).</summary>
    internal static bool IsStandardOpenAi(string serverEndpoint)
    {
        if (string.IsNullOrWhiteSpace(serverEndpoint)) return true;
        var raw = serverEndpoint.Trim();
        if (!raw.StartsWith("http", StringComparison.OrdinalIgnoreCase)) raw = "https://" + raw;
        return Uri.TryCreate(raw, UriKind.Absolute, out var uri) &&
               uri.Host.Equals("api.openai.com", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// True when the URL is Google's own Gemini API host (generativelanguage.googleapis.com),
    /// which exposes an OpenAI-compatible surface only under /v1beta/openai/ — not
    /// the default SDK path, so it needs its own routing case.
    /// </summary>
    internal static bool IsGeminiApi(string serverEndpoint)
    {
        if (string.IsNullOrWhiteSpace(serverEndpoint)) return false;
        var raw = serverEndpoint.Trim();
        if (!raw.StartsWith("http", StringComparison.OrdinalIgnoreCase)) raw = "https://" + raw;
        return Uri.TryCreate(raw, UriKind.Absolute, out var uri) &&
               uri.Host.Equals("generativelanguage.googleapis.com", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Normalizes a user-supplied base URL to what the OpenAI connector expects:
    /// an absolute https URI ending in <c>/v1/</c> (the trailing slash matters — the
    /// .NET <c>Uri</c> combine logic preserves the last path segment only when it
    /// ends with a slash).
    /// </summary>
    internal static Uri NormalizeCustomEndpoint(string serverEndpoint)
    {
        var normalized = serverEndpoint.Trim().TrimEnd('/');
        if (!normalized.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            normalized = "https://" + normalized;
        if (!normalized.EndsWith("/v1", StringComparison.OrdinalIgnoreCase))
            normalized = normalized + "/v1";
        return new Uri(normalized + "/");
    }
}

public sealed class ProgressChannelHolder
{
    public IProgressChannel Current { get; set; }
}
