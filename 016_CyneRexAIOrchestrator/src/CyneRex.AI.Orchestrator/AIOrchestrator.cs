using System.Collections.Concurrent;
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using Microsoft.SemanticKernel;
using Microsoft.SemanticKernel.ChatCompletion;
using Microsoft.SemanticKernel.Connectors.OpenAI;
using CyneRex.AI.Orchestrator.Configuration;
using CyneRex.AI.Orchestrator.Infrastructure;
using CyneRex.AI.Orchestrator.Infrastructure.Interfaces;
using CyneRex.AI.Orchestrator.Models;

namespace CyneRex.AI.Orchestrator
{
    /// <summary>
    /// Runs one chat turn of a session: history from the session cache, the session's kernel,
    /// the MCP tools the mode allows, automatic function calling, progress and the event log.
    /// </summary>
    public sealed class AIOrchestrator
    {
        private readonly OrchestratorSessionCache _cache;
        private readonly IKernelFactory _factory;
        private readonly IMcpToolsLoader _mcpLoader;
        private readonly ILogger<AIOrchestrator> _logger;
        private readonly OrchestratorEventLog _eventLog;
        private readonly PromptOptions _prompts;
        private readonly AssistantOptions _assistant;
        private readonly ConcurrentDictionary<string, CancellationTokenSource> _running = new();

        public AIOrchestrator(
            OrchestratorSessionCache cache,
            IKernelFactory factory,
            IMcpToolsLoader mcpLoader,
            ILogger<AIOrchestrator> logger,
            OrchestratorEventLog eventLog,
            PromptOptions prompts,
            AssistantOptions assistant)
        {
            _cache = cache;
            _factory = factory;
            _mcpLoader = mcpLoader;
            _logger = logger;
            _eventLog = eventLog;
            _prompts = prompts;
            _assistant = assistant;
        }

        public Task<string> HandleAsync(
            string sessionId, string userMessage, string modelId, string token, string serverEndpoint,
            string[] mcpEndpoints, bool loadMcpTools, int maxTokens, double temperature, CancellationToken ct,
            SeedMessageDto[]? seedMessages = null)
            => RunTurnAsync(sessionId, userMessage, modelId, token, serverEndpoint, mcpEndpoints, loadMcpTools,
                maxTokens, temperature, NullProgressChannel.Instance, seedMessages, ct);

        public Task<string> HandleStreamAsync(
            string sessionId, string userMessage, string modelId, string token, string serverEndpoint,
            string[] mcpEndpoints, bool loadMcpTools, int maxTokens, double temperature,
            IProgressChannel progress, CancellationToken ct, SeedMessageDto[]? seedMessages)
            => RunTurnAsync(sessionId, userMessage, modelId, token, serverEndpoint, mcpEndpoints, loadMcpTools,
                maxTokens, temperature, progress ?? NullProgressChannel.Instance, seedMessages, ct);

        /// <summary>Stops the session's running turn, if any.</summary>
        public void Cancel(string sessionId)
        {
            if (_running.TryGetValue(sessionId, out var cts))
            {
                _logger.LogInformation("Session {SessionId}: cancel requested", sessionId);
                cts.Cancel();
            }
        }

        private async Task<string> RunTurnAsync(
            string sessionId, string userMessage, string modelId, string token, string serverEndpoint,
            string[] mcpEndpoints, bool loadMcpTools, int maxTokens, double temperature,
            IProgressChannel progress, SeedMessageDto[]? seedMessages, CancellationToken ct)
        {
            // Agent routes always get the tools; the Assistant routes get them as configured.
            var toolsMode = loadMcpTools ? AssistantToolsMode.Full : _assistant.ToolsMode;
            var mode = loadMcpTools ? "agent" : "assistant";

            using var cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
            _running[sessionId] = cts;
            var sw = Stopwatch.StartNew();
            _eventLog?.Log(sessionId, new
            {
                timestamp = DateTimeOffset.UtcNow,
                type = "chat_request",
                sessionId,
                mode,
                model = modelId,
                endpoint = serverEndpoint,
                toolsMode = toolsMode.ToString(),
                userMessage,
            });

            try
            {
                var history = _cache.GetOrCreate(sessionId, loadMcpTools ? _prompts.Agent : _prompts.Assistant);
                if (history.Count == 1 && seedMessages is { Length: > 0 })
                {
                    foreach (var seed in seedMessages)
                    {
                        if (string.Equals(seed.Role, "assistant", StringComparison.OrdinalIgnoreCase))
                            history.AddAssistantMessage(seed.Content);
                        else
                            history.AddUserMessage(seed.Content);
                    }
                }

                var info = await _factory.GetOrRebuildKernelAsync(sessionId, modelId, token, serverEndpoint).ConfigureAwait(false);
                var kernel = info.Kernel;
                if (toolsMode != AssistantToolsMode.None && info.McpClients is null && mcpEndpoints is { Length: > 0 })
                {
                    try
                    {
                        info.McpClients = await _mcpLoader.LoadAsync(kernel, mcpEndpoints, cts.Token).ConfigureAwait(false);
                    }
                    catch
                    {
                        // Tools imported before the failure stay on the kernel: drop it, so the next turn loads into a fresh one.
                        await _factory.DisposeSessionAsync(sessionId).ConfigureAwait(false);
                        throw;
                    }
                }

                kernel.Data["AIOrchestrator.SessionId"] = sessionId;
                kernel.Data[AssistantReadOnlyFilter.ReadOnlyModeDataKey] = toolsMode == AssistantToolsMode.ReadOnly;
                var toolCallStats = new Dictionary<string, (int count, int failures)>();
                kernel.Data["AIOrchestrator.ToolCallStats"] = toolCallStats;
                kernel.Data["AIOrchestrator.ConsecutiveDomText"] = 0;
                kernel.Data.Remove("AIOrchestrator.IterationCapHit");
                info.ProgressHolder.Current = progress;

                var settings = new OpenAIPromptExecutionSettings
                {
                    FunctionChoiceBehavior = toolsMode == AssistantToolsMode.None ? null : FunctionChoiceBehavior.Auto(),
                    MaxTokens = maxTokens > 0 ? maxTokens : null,
                    Temperature = temperature,
                };

                var turnStart = history.Count;
                history.AddUserMessage(userMessage);
                var chat = kernel.GetRequiredService<IChatCompletionService>();
                ChatMessageContent result;
                try
                {
                    result = await chat.GetChatMessageContentAsync(history, settings, kernel, cts.Token).ConfigureAwait(false);
                }
                catch
                {
                    // Drop this turn's messages so the cached history stays consistent.
                    history.RemoveRange(turnStart, history.Count - turnStart);
                    throw;
                }
                var reply = result.Content ?? string.Empty;
                history.AddAssistantMessage(reply);

                var capHit = kernel.Data.TryGetValue("AIOrchestrator.IterationCapHit", out var hit) && hit is true;
                var usage = result.Metadata?.TryGetValue("Usage", out var u) == true ? u as OpenAI.Chat.ChatTokenUsage : null;
                if (usage is not null)
                {
                    await progress.WriteAsync(new ProgressEvent
                    {
                        Type = "progress",
                        Stage = "usage",
                        Message = $"Tokens: {usage.InputTokenCount} in, {usage.OutputTokenCount} out",
                        InputTokens = usage.InputTokenCount,
                        OutputTokens = usage.OutputTokenCount,
                        TotalTokens = usage.TotalTokenCount,
                        SessionId = sessionId,
                        Timestamp = DateTimeOffset.UtcNow,
                    }, cts.Token).ConfigureAwait(false);
                }

                _eventLog?.Log(sessionId, new
                {
                    timestamp = DateTimeOffset.UtcNow,
                    type = "chat_reply",
                    sessionId,
                    elapsedMs = sw.ElapsedMilliseconds,
                    iterationCapHit = capHit,
                    inputTokens = usage?.InputTokenCount,
                    outputTokens = usage?.OutputTokenCount,
                    toolCalls = toolCallStats.ToDictionary(kv => kv.Key, kv => $"{kv.Value.count} calls, {kv.Value.failures} failed"),
                    reply,
                });
                return reply;
            }
            catch (Exception ex)
            {
                var canceled = ex is OperationCanceledException;
                _logger.LogWarning(ex, "Session {SessionId}: turn {Outcome}", sessionId, canceled ? "canceled" : "failed");
                _eventLog?.Log(sessionId, new
                {
                    timestamp = DateTimeOffset.UtcNow,
                    type = canceled ? "chat_canceled" : "chat_error",
                    sessionId,
                    elapsedMs = sw.ElapsedMilliseconds,
                    error = ex.Message,
                });
                throw;
            }
            finally
            {
                _running.TryRemove(new KeyValuePair<string, CancellationTokenSource>(sessionId, cts));
            }
        }
    }
}
