/*
 * Sends one chat turn to AgentHost's aicube endpoints. ExecuteAsync serializes the payload from
 * the AiContext once. With a progress callback it reads an NDJSON stream, forwarding progress
 * events until the final message; without one it makes a single POST that returns the reply. Both
 * paths retry on 429, 500, 503 or 504 after waits of 1, 2 and 4 seconds. CancelAsync posts the
 * session id to AgentHost's cancel endpoint, and a token cancelled mid-stream aborts the read by
 * disposing the response.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using CyneRex.AI.Abstracts.Dtos;
using CyneRex.AI.Chat.Api.Orchestration.Abstractions;
using CyneRex.AI.Chat.Api.Orchestration.Models;

namespace CyneRex.AI.Chat.Api.Orchestration.Runtimes;

public sealed class AiCubeRuntime : IAiCubeRuntime
{
    /// <summary>
    /// Static, so every instance built without a handler shares this client; with no timeout, a
    /// call ends only on completion, failure or its cancellation token.
    /// </summary>
    private static readonly HttpClient _sharedHttp = new() { Timeout = Timeout.InfiniteTimeSpan };
    private static readonly JsonSerializerOptions _jsonOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    private readonly HttpClient _http;
    /// <summary>
    /// Counts retries beyond the first attempt, so at most four requests are made; the wait after
    /// failed attempt n is 2^n seconds, giving 1, 2 and 4 seconds.
    /// </summary>
    private const int MaxRetries = 3;
    private const string FinalEventType = "final";
    private const string ErrorEventType = "error";

    private readonly Uri _chatEndpoint;
    private readonly Uri _chatStreamEndpoint;
    private readonly Uri _cancelEndpoint;
    private readonly string[] _mcpEndpoints;

    public AiCubeRuntime(Uri agentHostBaseUrl, params Uri[] mcpEndpoints)
        : this(null, agentHostBaseUrl, mcpEndpoints)
    {
    }

    internal AiCubeRuntime(HttpMessageHandler handler, Uri agentHostBaseUrl, params Uri[] mcpEndpoints)
    {
        if (agentHostBaseUrl == null) throw new ArgumentNullException(nameof(agentHostBaseUrl));
        // An empty array is rejected here; each element must also be non-null, since every one is
        // turned into a string below.
        if (mcpEndpoints == null || mcpEndpoints.Length == 0)
            throw new ArgumentException("At least one MCP endpoint is required.", nameof(mcpEndpoints));

        // A non-null handler gets a client of its own, also without a timeout, while null falls
        // back to the shared client.
        _http = handler == null
            ? _sharedHttp
            : new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };

        _chatEndpoint = new Uri(agentHostBaseUrl, "aicube/chat");
        _chatStreamEndpoint = new Uri(agentHostBaseUrl, "aicube/chat/stream");
        _cancelEndpoint = new Uri(agentHostBaseUrl, "cancel");

        _mcpEndpoints = mcpEndpoints.Select(e => e.ToString()).ToArray();
    }

    public async Task CancelAsync(string sessionId, CancellationToken cancellationToken)
    {
        var json = JsonSerializer.Serialize(new { sessionId }, _jsonOptions);
        using var content = new StringContent(json, Encoding.UTF8, "application/json");
        // The response is not read, so a non-success status from AgentHost does not throw here;
        // only a transport failure or cancellation does.
        await _http.PostAsync(_cancelEndpoint, content, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Read on every payload build and passed with the configured endpoints to
    /// McpEndpointResolver.Resolve, so setting it affects the next call.
    /// </summary>
    public Uri OptionalRunnerMcpEndpoint { get; set; }

    public Task<string> ExecuteAsync(AiContext context, string prompt, Action<AiCubeProgressDto> onProgress, CancellationToken cancellationToken)
    {
        var json = JsonSerializer.Serialize(BuildPayload(context, prompt), _jsonOptions);

        return onProgress != null
            ? StreamForReplyAsync(json, onProgress, cancellationToken)
            : PostForReplyAsync(json, cancellationToken);
    }

    private object BuildPayload(AiContext context, string prompt) =>
        new
        {
            sessionId = context.SessionId,
            userMessage = prompt,
            modelId = context.Model,
            token = context.Token,
            serverEndpoint = context.ServerEndpoint,
            mcpEndpoints = McpEndpointResolver.Resolve(_mcpEndpoints, OptionalRunnerMcpEndpoint?.ToString()),
            maxTokens = context.MaxTokens,
            temperature = context.Temperature,
            maxSteps = context.MaxSteps,
            taskId = context.TaskId,
            uowId = context.UowId,
            instanceId = context.InstanceId
        };

    private async Task<string> PostForReplyAsync(string json, CancellationToken cancellationToken)
    {
        for (var attempt = 0; ; attempt++)
        {
            using var content = new StringContent(json, Encoding.UTF8, "application/json");
            HttpResponseMessage response = null;

            try
            {
                // If PostAsync itself fails there is no response, so the status is null and the
                // filter below does not retry; only a status rejected by EnsureSuccessStatusCode
                // can qualify.
                response = await _http.PostAsync(_chatEndpoint, content, cancellationToken).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();

                var result = JsonSerializer.Deserialize<OrchestratorResponse>(
                    await response.Content.ReadAsStringAsync().ConfigureAwait(false), _jsonOptions);

                // Failure replies, a null body and JSON errors raise exceptions other than
                // HttpRequestException, so they are never retried.
                return result?.Success == true ? result.Reply ?? string.Empty :
                    throw new InvalidOperationException(result?.ErrorMessage ?? "AgentHost returned a failure response.");
            }
            catch (HttpRequestException) when (attempt < MaxRetries && IsRetryable(response?.StatusCode))
            {
                await Task.Delay(TimeSpan.FromSeconds(Math.Pow(2, attempt)), cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                response?.Dispose();
            }
        }
    }

    private async Task<string> StreamForReplyAsync(
        string json,
        Action<AiCubeProgressDto> onProgress,
        CancellationToken cancellationToken)
    {
        for (var attempt = 0; ; attempt++)
        {
            // Set once any progress event reaches the caller; a retry after that would replay
            // events already delivered, so the filter below forbids it.
            var reported = false;
            HttpResponseMessage response = null;

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, _chatStreamEndpoint)
                {
                    Content = new StringContent(json, Encoding.UTF8, "application/json")
                };

                response = await _http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                                      .ConfigureAwait(false);
                response.EnsureSuccessStatusCode();

                var pending = response;
                // ReadLineAsync is given no token, so cancellation disposes this attempt's
                // response to break a blocked read; the registration ends with the read, so a
                // later cancellation leaves the finished reply alone.
                using (cancellationToken.Register(() => { try { pending.Dispose(); } catch { } }))
                    return await ReadStreamAsync(response, onProgress, () => reported = true, cancellationToken)
                        .ConfigureAwait(false);
            }
            catch (HttpRequestException) when (attempt < MaxRetries && !reported && !cancellationToken.IsCancellationRequested && IsRetryable(response?.StatusCode))
            {
                await Task.Delay(TimeSpan.FromSeconds(Math.Pow(2, attempt)), cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (IsAbortedRead(ex) && cancellationToken.IsCancellationRequested)
            {
                // Reached when the token is cancelled and the read failed with one of the abort
                // exceptions; a cancelled HttpRequestException passes over the retry filter above
                // because that filter requires no cancellation.
                throw new OperationCanceledException("The AI action's call was cancelled while reading the progress stream.", ex, cancellationToken);
            }
            finally
            {
                response?.Dispose();
            }
        }
    }

    // NDJSON stream: zero or more {"type":"progress",...} lines, then exactly one
    // {"type":"final","message":...} or {"type":"error","message":...} line.
    // Type is matched case-insensitively; other types are forwarded as progress.
    private static async Task<string> ReadStreamAsync(
        HttpResponseMessage response,
        Action<AiCubeProgressDto> onProgress,
        Action markReported,
        CancellationToken cancellationToken)
    {
        using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
        using (var reader = new StreamReader(stream, Encoding.UTF8))
        {
            string line;
            while ((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
            {
                cancellationToken.ThrowIfCancellationRequested();

                if (string.IsNullOrWhiteSpace(line))
                    continue;

                var progress = TryParse(line);
                // Malformed lines and a literal null line are skipped rather than failing the
                // turn.
                if (progress == null)
                    continue;

                // A line with no type matches neither final nor error and is forwarded as
                // progress; {"type":"FINAL","message":null} returns an empty string.
                if (string.Equals(progress.Type, FinalEventType, StringComparison.OrdinalIgnoreCase))
                    return progress.Message ?? string.Empty;

                if (string.Equals(progress.Type, ErrorEventType, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidOperationException(string.IsNullOrWhiteSpace(progress.Message)
                        ? "AgentHost reported a failure without a message."
                        : progress.Message);

                // Marked before the callback runs, so even a throwing callback counts as reported.
                markReported();
                onProgress(progress);
            }
        }

        // A stream that ends without a final or error line gives this exception, which the retry
        // filter does not accept.
        throw new InvalidOperationException("AgentHost closed the progress stream before reporting a result.");
    }

    // A Stop drops the stream by disposing the response. That surfaces here as a read
    // failure (IOException, ObjectDisposedException or HttpRequestException) rather than
    // OperationCanceledException. Treat the read failure as the cancellation it is.
    private static bool IsAbortedRead(Exception ex) =>
        ex is IOException || ex is ObjectDisposedException || ex is HttpRequestException;

    /// <summary>
    /// Only 429, 500, 503 and 504 count; a null status, as when no response arrived, is never
    /// retried.
    /// </summary>
    internal static bool IsRetryable(HttpStatusCode? status)
    {
        if (!status.HasValue) return false;
        switch (status.Value)
        {
            case (HttpStatusCode)429:
            case HttpStatusCode.InternalServerError:
            case HttpStatusCode.ServiceUnavailable:
            case HttpStatusCode.GatewayTimeout:
                return true;
            default:
                return false;
        }
    }

    private static AiCubeProgressDto TryParse(string line)
    {
        try
        {
            return JsonSerializer.Deserialize<AiCubeProgressDto>(line, _jsonOptions);
        }
        catch (JsonException)
        {
            return null;
        }
    }
}
