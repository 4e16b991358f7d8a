/*
 * Routes POST requests by path. /cancel passes a session id to AIOrchestrator.Cancel. /agent/chat
 * and /assistant/chat await AIOrchestrator.HandleAsync and return one JSON OrchestratorResponse.
 * The two /stream paths go through HandleStreamAsync, which writes NDJSON ProgressEvent lines.
 * Agent paths pass loadMcpTools true and assistant paths pass false. Every response is closed in
 * HandleAsync's finally block, including the streaming ones.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Channels;
using CyneRex.AI.Orchestrator.Infrastructure;
using CyneRex.AI.Orchestrator.Models;

namespace CyneRex.AI.Orchestrator.Http;

/// <summary>
/// Owns the HTTP request handling for the orchestrator service:
/// translates HTTP requests into AIOrchestrator calls.
/// </summary>
public class OrchestratorRequestHandler(AIOrchestrator orchestrator, JsonSerializerOptions jsonOptions)
{
    /// <summary>
    /// Paths are compared case-insensitively after the trailing slash is trimmed, so "/Agent/Chat/"
    /// matches this constant.
    /// </summary>
    private const string AgentChatPath = "/agent/chat";
    private const string AgentChatStreamPath = "/agent/chat/stream";
    private const string AssistantChatPath = "/assistant/chat";
    private const string AssistantChatStreamPath = "/assistant/chat/stream";
    private const string CancelPath = "/cancel";

    /// <summary>Entry point — invoked once per HTTP request from the listener loop.</summary>
    public async Task HandleAsync(HttpListenerContext ctx, CancellationToken ct)
    {
        var req = ctx.Request;
        var resp = ctx.Response;
        // This is the default for JSON replies; HandleStreamAsync overrides it with the NDJSON
        // type.
        resp.ContentType = "application/json; charset=utf-8";

        try
        {
            // Every non-POST method gets 404 with an empty body rather than 405.
            if (!req.HttpMethod.Equals("POST", StringComparison.OrdinalIgnoreCase))
            {
                resp.StatusCode = 404;
                return;
            }

            // Trimming lets a trailing slash still match. The root path "/" becomes an empty
            // string and ends up as 404.
            var path = req.Url!.AbsolutePath.TrimEnd('/');
            if (path.Equals(CancelPath, StringComparison.OrdinalIgnoreCase))
            {
                // An empty or malformed body makes deserialization throw, and the generic catch
                // turns that into a 500.
                var cancel = await JsonSerializer.DeserializeAsync<CancelRequest>(req.InputStream, jsonOptions, ct)
                    .ConfigureAwait(false);
                // A JSON null body or a missing or empty SessionId still returns 200 but cancels
                // nothing.
                if (!string.IsNullOrEmpty(cancel?.SessionId))
                {
                    orchestrator.Cancel(cancel!.SessionId);
                }
                resp.StatusCode = 200;
                return;
            }

            if (path.Equals(AgentChatStreamPath, StringComparison.OrdinalIgnoreCase))
            {
                await HandleStreamAsync(req, resp, loadMcpTools: true, ct).ConfigureAwait(false);
                return;
            }

            if (path.Equals(AssistantChatStreamPath, StringComparison.OrdinalIgnoreCase))
            {
                await HandleStreamAsync(req, resp, loadMcpTools: false, ct).ConfigureAwait(false);
                return;
            }

            // Only the two buffered chat paths reach this point; any other path has already
            // returned or gets 404 here.
            bool loadMcpTools;
            if (path.Equals(AgentChatPath, StringComparison.OrdinalIgnoreCase))
            {
                loadMcpTools = true;
            }
            else if (path.Equals(AssistantChatPath, StringComparison.OrdinalIgnoreCase))
            {
                loadMcpTools = false;
            }
            else
            {
                resp.StatusCode = 404;
                return;
            }

            var request = await JsonSerializer.DeserializeAsync<OrchestratorRequest>(req.InputStream, jsonOptions, ct)
                .ConfigureAwait(false);
            // Blocks until the whole turn finishes, and only then is the single reply written.
            var reply = await orchestrator.HandleAsync(
                request.SessionId, request.UserMessage, request.ModelId, request.Token,
                request.ServerEndpoint, request.McpEndpoints, loadMcpTools,
                request.MaxTokens, request.Temperature, ct, request.SeedMessages);

            // WriteAsync sets ContentLength64, so the body is sent in one piece rather than
            // chunked.
            await WriteAsync(resp, 200, new OrchestratorResponse { Reply = reply, Success = true }, ct);
        }
        catch (OperationCanceledException)
        {
            // Status 499 marks a cancelled request, either from the server token or from a
            // cancelled deserialization or orchestrator call.
            resp.StatusCode = 499;
        }
        catch (Exception ex)
        {
            // Only the exception message is returned to the client, inside a Success=false body.
            await WriteAsync(resp, 500, new OrchestratorResponse { Success = false, ErrorMessage = ex.Message }, ct);
        }
        finally
        {
            // Closing here ends every response, so the individual branches only set a status or
            // write a body.
            resp.Close();
        }
    }

    /// <summary>
    /// Serves the NDJSON streaming endpoints by:
    ///   • starting <see cref="AIOrchestrator.HandleStreamAsync"/> on a background task,
    ///   • pumping the resulting <see cref="ChannelProgressSink"/> reader into the HTTP response,
    ///   • flushing each event so the client can stream progress as it happens,
    ///   • writing a terminal "final" or "error" line at the end.
    ///
    /// A failed write cancels the agent run; the pump then waits up to 10 seconds for the agent task.
    /// </summary>
    private async Task HandleStreamAsync(HttpListenerRequest req, HttpListenerResponse resp, bool loadMcpTools, CancellationToken ct)
    {
        // The body is read before any streaming header is set, so a bad body still fails through
        // HandleAsync's catch with a normal 500.
        var orchestratorReq = await JsonSerializer.DeserializeAsync<OrchestratorRequest>(req.InputStream, jsonOptions, ct)
            .ConfigureAwait(false);

        resp.ContentType = "application/x-ndjson; charset=utf-8";
        // Chunked encoding is needed because the total length is unknown while events are still
        // being produced.
        resp.SendChunked = true;
        resp.StatusCode = 200;
        resp.AddHeader("Cache-Control", "no-cache");
        // Disables response buffering in reverse proxies that honour this header, so each line
        // reaches the client as it is flushed.
        resp.AddHeader("X-Accel-Buffering", "no");

        // The channel is unbounded so the agent never blocks on a slow client. SingleWriter is
        // false because the sink can be written from more than one task.
        var channel = Channel.CreateUnbounded<ProgressEvent>(new UnboundedChannelOptions
        {
            SingleReader = true,
            SingleWriter = false,
        });
        var sink = new ChannelProgressSink(channel.Writer);

        // Both values are captured by the agent lambda and read only after the channel completes.
        // That completion happens in the lambda's finally block, after they are assigned.
        string? reply = null;
        Exception? agentEx = null;

        // The linked source lets a failed write cancel the agent run without cancelling the
        // server-wide token.
        using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(ct);
        var agentToken = linkedCts.Token;

        var agentTask = Task.Run(async () =>
        {
            try
            {
                reply = await orchestrator.HandleStreamAsync(
                    orchestratorReq.SessionId, orchestratorReq.UserMessage, orchestratorReq.ModelId, orchestratorReq.Token,
                    orchestratorReq.ServerEndpoint, orchestratorReq.McpEndpoints, loadMcpTools,
                    orchestratorReq.MaxTokens, orchestratorReq.Temperature, sink, agentToken, orchestratorReq.SeedMessages)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                agentEx = ex;
            }
            finally
            {
                // Completing the writer is what ends the await foreach below; without it the pump
                // would wait forever after the agent finishes or fails.
                channel.Writer.TryComplete();
            }
        }, agentToken);

        // UTF-8 without BOM: a BOM at position 0 would corrupt the first NDJSON line.
        using var writer = new StreamWriter(resp.OutputStream, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false), bufferSize: 4096, leaveOpen: true)
        {
            AutoFlush = true,
            NewLine = "\n",
        };

        try
        {
            // Reading uses the server token, not agentToken, so server shutdown stops the pump
            // even if the agent keeps running.
            await foreach (var evt in channel.Reader.ReadAllAsync(ct).ConfigureAwait(false))
            {
                var line = JsonSerializer.Serialize(evt, jsonOptions);
                try
                {
                    await writer.WriteLineAsync(line).ConfigureAwait(false);
                    // AutoFlush already flushes the writer. The explicit flush keeps each event on
                    // the wire before the next read, matching the line-by-line contract.
                    await writer.FlushAsync().ConfigureAwait(false);
                }
                catch
                {
                    // A failed write means the client is gone. The agent is cancelled, then the
                    // exception is rethrown and reaches HandleAsync's generic catch after the
                    // bounded wait in finally.
                    linkedCts.Cancel();
                    throw;
                }
            }

            // A cancelled run writes no terminal line, so the client sees the stream end without
            // "final" or "error".
            if (agentEx is OperationCanceledException || linkedCts.IsCancellationRequested)
                return;

            // If the agent threw, say with "model not found", the last line is Type "error"
            // carrying that message. Otherwise it is Type "final" with the reply, and a null reply
            // becomes an empty string.
            var terminal = agentEx is not null
                ? new ProgressEvent
                {
                    Type = "error",
                    Stage = "error",
                    Message = agentEx.Message,
                    SessionId = orchestratorReq!.SessionId,
                    Timestamp = DateTimeOffset.UtcNow,
                }
                : new ProgressEvent
                {
                    Type = "final",
                    Stage = "done",
                    Message = reply ?? string.Empty,
                    SessionId = orchestratorReq!.SessionId,
                    Timestamp = DateTimeOffset.UtcNow,
                };
            // No explicit flush follows because AutoFlush is on, and the writer is disposed when
            // the method returns.
            await writer.WriteLineAsync(JsonSerializer.Serialize(terminal, jsonOptions)).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Server shutdown during the pump also cancels the agent, so it does not keep running
            // unobserved.
            linkedCts.Cancel();
        }
        finally
        {
            // The handler waits at most 10 seconds for the agent task and then returns regardless.
            // The agent task itself records its exceptions in agentEx instead of throwing.
            try { await Task.WhenAny(agentTask, Task.Delay(TimeSpan.FromSeconds(10))).ConfigureAwait(false); }
            catch { }
        }
    }

    private async Task WriteAsync(HttpListenerResponse resp, int statusCode, OrchestratorResponse body, CancellationToken ct)
    {
        // Serializing to bytes first gives the exact ContentLength64, which must be set before the
        // body is written.
        var bytes = JsonSerializer.SerializeToUtf8Bytes(body, jsonOptions);
        resp.StatusCode = statusCode;
        resp.ContentLength64 = bytes.Length;
        await resp.OutputStream.WriteAsync(bytes, ct);
    }
}
