/*
 * Talks to a remote Agent host over HTTP by sending JSON chat requests, streaming line-delimited
 * replies and posting session cancellations. Each request body is built by BuildPayload from the
 * fields of an AiContext plus the prompt. That body carries the MCP endpoint list resolved at that
 * moment, so the optional runner endpoint appears only while it answers a TCP probe. One
 * HttpClient and one set of JSON options are shared by every instance, and the endpoint URIs and
 * fixed MCP list are set once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using CyneRex.AI.Abstracts.Dtos;
using CyneRex.AI.Chat.Api.Orchestration.Abstractions;
using CyneRex.AI.Chat.Api.Orchestration.Models;

namespace CyneRex.AI.Chat.Api.Orchestration.Runtimes
{
    public sealed partial class AgentRuntime : IAgentRuntime
    {
        /// <summary>
        /// Static, so all instances reuse one client and its connection pool. The five-minute
        /// timeout is set once here for every request made through it.
        /// </summary>
        private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromMinutes(5) };
        private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
        };

        private readonly Uri _agentChatEndpoint;
        private readonly Uri _agentChatStreamEndpoint;
        private readonly Uri _agentCancelEndpoint;
        // Always on; the optional runner endpoint is added per request — see OptionalRunnerMcpEndpoint.
        private readonly string[] _mcpEndpoints;

        /// <summary>
        /// The optional runner MCP endpoint, or null. It is sent to the Agent
        /// host only while something is listening on it.
        /// </summary>
        public Uri OptionalRunnerMcpEndpoint { get; set; }

        private const int MaxRetries = 3;

        /// <summary>
        /// At least one MCP endpoint is required, so the mcpEndpoints list sent to the host is
        /// never empty.
        /// </summary>
        public AgentRuntime(Uri agentHostBaseUrl, params Uri[] mcpEndpoints)
        {
            if (agentHostBaseUrl == null)
                throw new ArgumentNullException("agentHostBaseUrl");
            if (mcpEndpoints == null || mcpEndpoints.Length == 0)
                throw new ArgumentException("At least one MCP endpoint is required.", "mcpEndpoints");

            // Paths are joined to the base URL by standard Uri rules. With a base path ending in
            // /host/, agent/chat becomes /host/agent/chat; without the trailing slash the last
            // segment is replaced, giving /agent/chat.
            _agentChatEndpoint        = new Uri(agentHostBaseUrl, "agent/chat");
            _agentChatStreamEndpoint  = new Uri(agentHostBaseUrl, "agent/chat/stream");
            _agentCancelEndpoint      = new Uri(agentHostBaseUrl, "cancel");
            _mcpEndpoints             = System.Linq.Enumerable.ToArray(
                System.Linq.Enumerable.Select(mcpEndpoints, (Uri e) => e.ToString()));
        }
        /// <summary>
        /// Unpacks the context into the positional arguments of HandleAsync, which performs the
        /// non-streaming call.
        /// </summary>
        public Task<string> ExecuteAsync(AiContext context, string prompt, CancellationToken cancellationToken)
        {
            return HandleAsync(context.SessionId, prompt, context.Model, context.Token, context.ServerEndpoint, context.MaxTokens, context.Temperature, context.SeedMessages, cancellationToken);
        }

        public async Task CancelAsync(string sessionId, CancellationToken cancellationToken)
        {
            // Sends only the session id as a JSON object; the response body is not read.
            var body = JsonSerializer.Serialize(new { sessionId }, _jsonOptions);
            var content = new StringContent(body, Encoding.UTF8, "application/json");
            try
            {
                await _http.PostAsync(_agentCancelEndpoint, content, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                content.Dispose();
            }
        }

        public async Task StreamAsync(
            AiContext context,
            string prompt,
            Func<string, Task> onLine,
            CancellationToken cancellationToken)
        {
            var body = JsonSerializer.Serialize(BuildPayload(context.SessionId, prompt, context.Model, context.Token, context.ServerEndpoint, context.MaxTokens, context.Temperature, context.SeedMessages), _jsonOptions);
            var request = new HttpRequestMessage(HttpMethod.Post, _agentChatStreamEndpoint);
            try
            {
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
                // ResponseHeadersRead returns as soon as headers arrive. This lets lines reach
                // onLine while the host is still writing the body, instead of after the whole
                // response is buffered.
                var response = await _http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                try
                {
                    // A non-success status throws here before any line is read, so onLine is never
                    // called for an error response.
                    response.EnsureSuccessStatusCode();
                    var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                    try
                    {
                        var reader = new System.IO.StreamReader(stream, Encoding.UTF8);
                        try
                        {
                            string line;
                            // Each line is awaited through onLine before the next read, so a slow
                            // callback slows reading of the stream. Blank or whitespace-only lines
                            // are skipped.
                            while ((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                            {
                                if (!string.IsNullOrWhiteSpace(line))
                                    await onLine(line).ConfigureAwait(false);
                            }
                        }
                        finally
                        {
                            if (reader != null)
                            {
                                reader.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        if (stream != null)
                        {
                            stream.Dispose();
                        }
                    }
                }
                finally
                {
                    if (response != null)
                    {
                        response.Dispose();
                    }
                }
            }
            finally
            {
                if (request != null)
                {
                    request.Dispose();
                }
            }
        }

        /// <summary>
        /// Resolves the MCP list each time a payload is built, so the optional runner is probed per
        /// request and can add up to the resolver's 300 ms timeout before sending. A null
        /// seedMessages is serialized as null.
        /// </summary>
        private object BuildPayload(string sessionId, string userMessage, string modelId, string token, string serverEndpoint, int maxTokens, double temperature, List<SeedMessageDto> seedMessages = null)
        {
            return new
            {
                sessionId,
                userMessage,
                modelId,
                token,
                serverEndpoint,
                mcpEndpoints = McpEndpointResolver.Resolve(_mcpEndpoints, OptionalRunnerMcpEndpoint?.ToString()),
                maxTokens,
                temperature,
                seedMessages
            };
        }
    }
}
