using System.Text.Json.Serialization;

namespace CyneRex.AI.Orchestrator.Infrastructure;

/// <summary>
/// Wire shape of a single record in the <c>/agent/chat/stream</c> NDJSON response —
/// every line is one serialised <see cref="ProgressEvent"/>. Three Type values are emitted:
/// <list type="bullet">
/// <item><description><c>progress</c> — intermediate stage update from the kernel filter (tool call start / result / error)</description></item>
/// <item><description><c>final</c> — the last line; <see cref="Message"/> carries the assistant's full reply text</description></item>
/// <item><description><c>error</c> — fatal failure of the run; <see cref="Message"/> carries the error message and the connection then closes</description></item>
/// </list>
/// </summary>
public sealed class ProgressEvent
{
    /// <summary>
    /// Only "final" and "error" end a stream. A single failed tool call arrives as "progress" with
    /// Stage "error".
    /// </summary>
    [JsonPropertyName("type")]
    public string Type { get; init; } = string.Empty;

    /// <summary>
    /// Stage hint: "tool_call" / "tool_result" / "error" / "done".
    /// </summary>
    [JsonPropertyName("stage")]
    public string Stage { get; init; } = string.Empty;

    /// <summary>Human-readable label, e.g. "Opening …" / "Page loaded". Send to UI verbatim.</summary>
    [JsonPropertyName("message")]
    public string Message { get; init; } = string.Empty;

    [JsonPropertyName("pluginName")]
    public string? PluginName { get; init; }

    [JsonPropertyName("functionName")]
    public string? FunctionName { get; init; }

    /// <summary>
    /// Set on tool_result and tool-failure events only. The start event leaves it null.
    /// </summary>
    [JsonPropertyName("elapsedMs")]
    public long? ElapsedMs { get; init; }

    /// <summary>
    /// StepId pairs a tool's start event with its result or failure event. Terminal lines from the
    /// handler leave it null.
    /// </summary>
    [JsonPropertyName("stepId")]
    public string? StepId { get; init; }

    [JsonPropertyName("inputTokens")]
    public long? InputTokens { get; init; }

    [JsonPropertyName("outputTokens")]
    public long? OutputTokens { get; init; }

    [JsonPropertyName("totalTokens")]
    public long? TotalTokens { get; init; }

    [JsonPropertyName("timestamp")]
    public DateTimeOffset Timestamp { get; init; }

    /// <summary>
    /// Per-turn correlation id. Empty at the kernel-filter layer (filter doesn't know which session it's running for);
    /// disambiguates events when multiple sessions stream concurrently.
    /// </summary>
    [JsonPropertyName("sessionId")]
    public string SessionId { get; init; } = string.Empty;
}
