/*
 * Wraps every automatic kernel function call. It logs the arguments, duration and result size, and
 * emits "tool_call" and then "tool_result" or "error" progress events with a shared stepId to
 * whatever channel the session's ProgressChannelHolder holds. Other calls share state only through
 * Kernel.Data. "AIOrchestrator.ToolCallStats" holds per-function call and failure counts, which
 * are updated only if that dictionary already exists. "AIOrchestrator.ConsecutiveDomText" holds
 * the current GetDomText streak. "AIOrchestrator.SessionId" enables the structured event-log
 * record. After five successful GetDomText calls in a row with no AddAction or SetRecording, a
 * hint is appended to the function result.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;
using Microsoft.SemanticKernel;
using CyneRex.AI.Orchestrator.Infrastructure.Interfaces;

namespace CyneRex.AI.Orchestrator.Infrastructure;

/// <summary>
/// Registered as an auto-invocation filter, it runs around each function the model calls. Calling
/// next inside it is what actually runs the function.
/// </summary>
internal sealed class ToolInvocationLoggingFilter : IAutoFunctionInvocationFilter
{
    private readonly ILogger _logger;
    /// <summary>
    /// The holder is read on each call through Current, so a channel attached after the filter is
    /// built is still used.
    /// </summary>
    private readonly ProgressChannelHolder _progressHolder;
    /// <summary>
    /// When null, no structured per-call record is written.
    /// </summary>
    private readonly OrchestratorEventLog? _eventLog;

    public ToolInvocationLoggingFilter(ILogger logger, ProgressChannelHolder progressHolder, OrchestratorEventLog? eventLog = null)
    {
        _logger = logger;
        _progressHolder = progressHolder;
        _eventLog = eventLog;
    }

    public async Task OnAutoFunctionInvocationAsync(AutoFunctionInvocationContext context,
        Func<AutoFunctionInvocationContext, Task> next)
    {
        var pluginName = context.Function.PluginName;
        var functionName = context.Function.Name;
        var arguments = context.Arguments;
        // Used as the statistics key, for example "Browser.GetDomText". A null plugin name yields
        // ".GetDomText".
        var statKey = $"{pluginName}.{functionName}";

        // Computed once and reused for both the log line and the event-log record.
        var argsPreview = FormatArguments(arguments);
        // Per-call correlation id so the start ("running") and end ("done") progress lines for the
        // same tool call carry the same stepId — lets the UI swap the line in place.
        var stepId = Guid.NewGuid().ToString("N");
        _logger.LogInformation("[ToolCall] Invoking {Plugin}.{Function} with arguments: {Arguments}",
            pluginName, functionName, argsPreview);

        // "running" state of the corresponding UI line, with a human-friendly Message.
        var progress = _progressHolder.Current;
        if (progress is not null)
        {
            await progress.WriteAsync(new ProgressEvent
            {
                Type = "progress",
                Stage = "tool_call",
                StepId = stepId,
                Message = BuildStartMessage(functionName, arguments),
                PluginName = pluginName,
                FunctionName = functionName,
                SessionId = string.Empty,
                Timestamp = DateTimeOffset.UtcNow,
            }).ConfigureAwait(false);
        }

        var sw = System.Diagnostics.Stopwatch.StartNew();
        var failed = false;
        string? errorMessage = null;
        var resultLength = 0;
        try
        {
            // Runs the function and any later filters. context.Result is only available after this
            // returns.
            await next(context).ConfigureAwait(false);
            sw.Stop();
            // The size is measured in characters of the result's ToString, and is 0 for a null
            // result.
            var resultStr = context.Result?.ToString();
            resultLength = resultStr?.Length ?? 0;
            _logger.LogInformation("[ToolCall] {Plugin}.{Function} completed in {ElapsedMs}ms, result size: {ResultSize} chars",
                pluginName, functionName, sw.ElapsedMilliseconds, resultLength);

            // Log a truncated version of the result for visibility
            if (resultLength > 0 && resultLength <= 500)
            {
                _logger.LogDebug("[ToolCall] {Plugin}.{Function} result: {Result}", pluginName, functionName, resultStr);
            }
            else if (resultLength > 500)
            {
                // A 1200-character result is logged as its first 500 characters followed by "...".
                _logger.LogDebug("[ToolCall] {Plugin}.{Function} result (truncated): {Result}...",
                    pluginName, functionName, resultStr![..500]);
            }

            // "done" state of the same UI line. Same stepId so the UI
            // matches the two events together and replaces the label text in place.
            if (progress is not null)
            {
                // Only the end event carries ElapsedMs.
                await progress.WriteAsync(new ProgressEvent
                {
                    Type = "progress",
                    Stage = "tool_result",
                    StepId = stepId,
                    Message = BuildDoneMessage(functionName),
                    PluginName = pluginName,
                    FunctionName = functionName,
                    ElapsedMs = sw.ElapsedMilliseconds,
                    SessionId = string.Empty,
                    Timestamp = DateTimeOffset.UtcNow,
                }).ConfigureAwait(false);
            }
        }
        catch (Exception ex)
        {
            sw.Stop();
            // These values feed the statistics, the streak reset and the event-log record in
            // finally.
            failed = true;
            errorMessage = ex.Message;
            _logger.LogError(ex, "[ToolCall] {Plugin}.{Function} FAILED after {ElapsedMs}ms",
                pluginName, functionName, sw.ElapsedMilliseconds);

            if (progress is not null)
            {
                await progress.WriteAsync(new ProgressEvent
                {
                    Type = "progress", // not "error" — Type="error" means the whole run aborted; a single tool failure is non-terminal.
                    Stage = "error",
                    StepId = stepId,
                    Message = $"{BuildStartLabel(functionName)} failed: {ex.Message}",
                    PluginName = pluginName,
                    FunctionName = functionName,
                    ElapsedMs = sw.ElapsedMilliseconds,
                    SessionId = string.Empty,
                    Timestamp = DateTimeOffset.UtcNow,
                }).ConfigureAwait(false);
            }
            // Rethrowing lets the kernel see the failure. The finally block still updates stats
            // and the streak first.
            throw;
        }
        finally
        {
            // Update per-session tool call statistics
            if (context.Kernel.Data.TryGetValue("AIOrchestrator.ToolCallStats", out var statsObj)
                && statsObj is Dictionary<string, (int count, int failures)> stats)
            {
                lock (stats)
                {
                    if (stats.TryGetValue(statKey, out var current))
                        stats[statKey] = (current.count + 1, current.failures + (failed ? 1 : 0));
                    else
                        stats[statKey] = (1, failed ? 1 : 0);
                }
            }

            // Track GetDomText streak within this turn. Resets on any other call or on a failed read.
            var isDomRead = IsDomReadCall(functionName);
            // A streak of 4 followed by a successful GetDomText becomes 5. A failed read or any
            // other function sets it back to 0.
            var newStreak = isDomRead && !failed
                ? GetConsecutiveDomText(context.Kernel) + 1
                : 0;
            // Written back on every call so the next invocation reads the updated streak.
            context.Kernel.Data["AIOrchestrator.ConsecutiveDomText"] = newStreak;

            // Soft hint on the 5th+ consecutive GetDomText that didn't commit any cube yet. The DomText
            // result still goes back to the LLM unchanged; the hint nudges the agent toward
            // either recording or AddAction — both write to the project.
            if (!failed && isDomRead && newStreak >= 5
                && !HasUsedAnyCommitToolThisTurn(context.Kernel, statKey))
            {
                var hint = $"\n\n[orchestrator hint: {newStreak} GetDomText calls in a row this turn without " +
                           "committing any cube (no SetRecording and no AddAction yet). Reading more DOM won't " +
                           "write anything to the project — interactions in the live browser don't survive the " +
                           "chat session. Pick a route NOW: (A) SetRecording(true) and drive Browser MCP — " +
                           "recording will capture cubes automatically, OR (B) call AddAction with the " +
                           "selectors you've already seen. If you genuinely cannot find what you need on " +
                           "this page, ASK THE USER — do not switch to a different site on your own.]";

                // Append to the function result so the model sees the hint as it reads the data.
                var existing = context.Result?.ToString() ?? string.Empty;
                // The result is replaced by a string, so a non-string result reaches the model as
                // its ToString text with the hint appended.
                context.Result = new FunctionResult(context.Function, existing + hint);
                _logger.LogWarning("[ToolCall] DomText pagination loop ({Count} consecutive, no commits) — soft-hint appended for {Plugin}.{Function}.",
                    newStreak, pluginName, functionName);
            }

            // Persist a structured record of the call for post-hoc analysis.
            if (_eventLog is not null
                && context.Kernel.Data.TryGetValue("AIOrchestrator.SessionId", out var sessObj)
                && sessObj is string sid
                && !string.IsNullOrEmpty(sid))
            {
                // Arguments are the truncated preview, not the raw values. Error is null on
                // success.
                _eventLog.Log(sid, new
                {
                    Timestamp = DateTimeOffset.UtcNow,
                    Type = "tool_call",
                    SessionId = sid,
                    Plugin = pluginName,
                    Function = functionName,
                    Arguments = argsPreview,
                    ElapsedMs = sw.ElapsedMilliseconds,
                    ResultChars = resultLength,
                    Failed = failed,
                    Error = errorMessage,
                });
            }
        }
    }

    // GetDomText reads count toward the pagination streak.
    private static bool IsDomReadCall(string functionName) =>
        string.Equals(functionName, "GetDomText", StringComparison.OrdinalIgnoreCase)
        || string.Equals(functionName, "get_dom_text", StringComparison.OrdinalIgnoreCase);

    private static int GetConsecutiveDomText(Kernel kernel)
    {
        // A missing key or a non-int value counts as a streak of 0.
        if (kernel.Data.TryGetValue("AIOrchestrator.ConsecutiveDomText", out var value) && value is int count)
            return count;
        return 0;
    }

    // True once the agent has called AddAction or SetRecording earlier in this turn; the pagination
    // hint is suppressed then. Other tools don't count.
    private static bool HasUsedAnyCommitToolThisTurn(Kernel kernel, string currentStatKey)
    {
        // With no statistics dictionary, no commit is assumed and the hint can still fire.
        if (!kernel.Data.TryGetValue("AIOrchestrator.ToolCallStats", out var statsObj)
            || statsObj is not Dictionary<string, (int count, int failures)> stats)
            return false;

        lock (stats)
        {
            foreach (var key in stats.Keys)
            {
                if (string.Equals(key, currentStatKey, StringComparison.Ordinal))
                    continue; // exclude the current call itself
                // Only the part after the last dot is compared: "Project.add_action" gives
                // "add_action", and a key without a dot is compared whole.
                var dotIdx = key.LastIndexOf('.');
                var fn = dotIdx >= 0 ? key[(dotIdx + 1)..] : key;
                if (string.Equals(fn, "AddAction", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(fn, "add_action", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(fn, "SetRecording", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(fn, "set_recording", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }
        return false;
    }

    // --- Friendly progress labels ---
    // Human-facing labels that ride on ProgressEvent.Message so the UI can render a readable activity log.

    private static readonly Dictionary<string, string> _startMessages = new(StringComparer.OrdinalIgnoreCase)
    {
        ["get_project_info"]        = "Reading project info…",
        ["get_project_structure"]   = "Reading project structure…",
        ["find_path"]               = "Tracing route between cubes…",
        ["get_action_connections"]  = "Reading cube connections…",
        ["get_variables"]           = "Reading project variables…",
        ["set_variable"]            = "Setting variable {0}…",
        ["get_tables"]              = "Loading data tables…",
        ["get_table"]               = "Reading table {0}…",
        ["get_table_row"]           = "Reading row from {0}…",
        ["set_table_cell"]          = "Writing to table…",
        ["get_lists"]               = "Loading lists…",
        ["get_list"]                = "Reading list {0}…",
        ["get_recording"]           = "Reading recorded actions…",
        ["add_action"]              = "Adding action {0}…",
        ["update_action"]           = "Updating action…",
        ["remove_action"]           = "Removing action…",
        ["get_actions"]             = "Loading project actions…",
        ["navigate"]                = "Opening {0}…",
        ["getdomtext"]              = "Reading page content…",
        ["getdomhtml"]              = "Reading page HTML…",
        ["clickelement"]            = "Clicking element {0}…",
        ["setinputtext"]            = "Entering text into {0}…",
        ["getattribute"]            = "Reading attribute {0}…",
        ["waitforelement"]          = "Waiting for element {0}…",
        ["executejavascript"]       = "Running script…",
        ["sendrequest"]             = "Sending HTTP request to {0}…",
        ["getresponsebody"]         = "Reading response body…",
        ["parsejson"]               = "Parsing JSON data…",
        ["parsexml"]                = "Parsing XML data…",
        ["regexmatch"]              = "Applying regex pattern…",
        ["regexreplace"]            = "Replacing by regex…",
        ["readfile"]                = "Reading file {0}…",
        ["writefile"]               = "Writing file {0}…",
        ["listfiles"]               = "Listing files in {0}…",
        ["deletefile"]              = "Deleting file {0}…",
        ["getprojectpath"]          = "Resolving project path…",
        ["log"]                     = "Writing log entry…",
    };

    /// <summary>
    /// Uses the same keys as the start labels. Done labels take no placeholder.
    /// </summary>
    private static readonly Dictionary<string, string> _doneMessages = new(StringComparer.OrdinalIgnoreCase)
    {
        ["get_project_info"]        = "Project info loaded",
        ["get_project_structure"]   = "Project structure loaded",
        ["find_path"]               = "Route traced",
        ["get_action_connections"]  = "Cube connections loaded",
        ["get_variables"]           = "Variables loaded",
        ["set_variable"]            = "Variable updated",
        ["get_tables"]              = "Tables loaded",
        ["get_table"]               = "Table loaded",
        ["get_table_row"]           = "Row retrieved",
        ["set_table_cell"]          = "Table updated",
        ["get_lists"]               = "Lists loaded",
        ["get_list"]                = "List loaded",
        ["get_recording"]           = "Recorded actions loaded",
        ["add_action"]              = "Action added",
        ["update_action"]           = "Action updated",
        ["remove_action"]           = "Action removed",
        ["get_actions"]             = "Actions loaded",
        ["navigate"]                = "Page loaded",
        ["getdomtext"]              = "Page content read",
        ["getdomhtml"]              = "Page HTML read",
        ["clickelement"]            = "Element clicked",
        ["setinputtext"]            = "Text entered",
        ["getattribute"]            = "Attribute read",
        ["waitforelement"]          = "Element found",
        ["executejavascript"]       = "Script executed",
        ["sendrequest"]             = "Request sent",
        ["getresponsebody"]         = "Response received",
        ["parsejson"]               = "JSON parsed",
        ["parsexml"]                = "XML parsed",
        ["regexmatch"]              = "Match found",
        ["regexreplace"]            = "Text replaced",
        ["readfile"]                = "File read",
        ["writefile"]               = "File written",
        ["listfiles"]               = "Files listed",
        ["deletefile"]              = "File deleted",
        ["getprojectpath"]          = "Path resolved",
        ["log"]                     = "Log entry written",
    };

    /// <summary>
    /// For example, get_table with first argument "Orders" gives "Reading table Orders…". An
    /// unlisted "FetchItems" gives "Fetch Items…".
    /// </summary>
    private static string BuildStartMessage(string functionName, KernelArguments? arguments)
    {
        if (_startMessages.TryGetValue(functionName, out var template))
        {
            if (!template.Contains("{0}"))
                return template;

            // Fill the placeholder with the first argument's value (cube name, table name, file path, etc.);
            // FirstArgValue truncates long values to keep the line short.
            var firstArg = FirstArgValue(arguments);
            // With no arguments the placeholder becomes empty, so get_table gives "Reading table
            // …".
            return string.Format(template, firstArg);
        }

        // Unknown tool — fall back to a word-split label so other tools still
        // produce something readable without an explicit table entry.
        return BuildStartLabel(functionName) + "…";
    }

    private static string BuildDoneMessage(string functionName)
    {
        if (_doneMessages.TryGetValue(functionName, out var msg))
            return msg;

        // An unlisted "fetch_items" gives "Fetch Items done".
        return BuildStartLabel(functionName) + " done";
    }

    private static string BuildStartLabel(string functionName)
    {
        // Splits on underscores and at each lower-to-upper case boundary. "get_dom_text" and
        // "GetDomText" both become "Get Dom Text". "GetDOMText" splits only once and becomes "Get
        // Domtext".
        var words = Regex.Split(functionName, @"_|(?<=[a-z])(?=[A-Z])");
        return string.Join(" ", words.Select(w =>
            w.Length > 0 ? char.ToUpperInvariant(w[0]) + w[1..].ToLowerInvariant() : w));
    }

    private static string FirstArgValue(KernelArguments? arguments)
    {
        // Uses the first pair in enumeration order. A value longer than 60 characters is cut to 60
        // and followed by "…".
        if (arguments is null || arguments.Count == 0) return string.Empty;
        var first = arguments.FirstOrDefault();
        var str = first.Value?.ToString() ?? string.Empty;
        return str.Length > 60 ? str[..60] + "…" : str;
    }

    private static string FormatArguments(KernelArguments? arguments)
    {
        // With no arguments the preview is "{}".
        if (arguments is null || arguments.Count == 0)
            return "{}";

        try
        {
            var dict = new Dictionary<string, string?>();
            foreach (var kv in arguments)
            {
                var value = kv.Value?.ToString();
                // Values longer than 200 characters are cut to 200 and followed by "...". Null
                // values stay null in the JSON.
                dict[kv.Key] = value?.Length > 200 ? value[..200] + "..." : value;
            }
            return JsonSerializer.Serialize(dict);
        }
        catch
        {
            // If a value's ToString or the serialization throws, only the argument count is
            // reported, for example "(3 arguments)".
            return $"({arguments.Count} arguments)";
        }
    }
}
