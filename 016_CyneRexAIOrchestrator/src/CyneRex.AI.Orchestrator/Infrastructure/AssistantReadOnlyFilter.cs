using Microsoft.Extensions.Logging;
using Microsoft.SemanticKernel;

namespace CyneRex.AI.Orchestrator.Infrastructure;

/// <summary>
/// In read-only mode, only functions whose names start with an allowed prefix run. Any other call
/// gets a substitute result in place of being invoked.
/// </summary>
internal sealed class AssistantReadOnlyFilter : IAutoFunctionInvocationFilter
{
    // Flag dropped into kernel.Data when the client requested the read-only
    // Assistant mode. Read inside the filter to decide whether to
    // block a tool call. Absent / false → Agent mode, everything passes through.
    public const string ReadOnlyModeDataKey = "AIOrchestrator.AssistantReadOnlyMode";

    // Function-name prefixes that are allowed through the Assistant filter. Wide
    // match set: ZP's MCP tools prefix-split by intent rather than enumerating
    // every function name. Add a prefix here rather than matching tool-by-tool
    // when a new read-only tool lands.
    //   "get" — coordinates, projects, blocks, variables, state, actions, files
    //   "find" — file probing
    //   "list" — project/block enumeration, runner status
    //   "read" — file reads
    //   "parse"/"regex" — capture/extract helpers (no side effects)
    private static readonly string[] _readOnlyPrefixes = { "get", "find", "list", "read", "parse", "regex" };

    private readonly ILogger _logger;

    public AssistantReadOnlyFilter(ILogger logger)
    {
        _logger = logger;
    }

    public Task OnAutoFunctionInvocationAsync(
        AutoFunctionInvocationContext context,
        Func<AutoFunctionInvocationContext, Task> next)
    {
        if (!IsReadOnlyMode(context))
            return next(context);

        var name = context.Function.Name;
        if (IsAllowed(name))
            return next(context);

        _logger.LogWarning(
            "[AssistantReadOnly] Blocked tool call: {Plugin}.{Function}",
            context.Function.PluginName, name);

        // The function never runs because next is not called. The model gets this text as the tool
        // output and can pass the suggestion to the user.
        context.Result = new FunctionResult(
            context.Function,
            $"Tool '{name}' is not available in read-only Assistant mode. " +
            $"If the user wants this action performed, suggest switching to Agent mode.");

        return Task.CompletedTask;
    }

    /// <summary>
    /// Only a stored bool true enables the mode. A missing key, false, or a non-bool value such as
    /// the string "true" all leave Agent mode.
    /// </summary>
    private static bool IsReadOnlyMode(AutoFunctionInvocationContext ctx) =>
        ctx.Kernel.Data.TryGetValue(ReadOnlyModeDataKey, out var v) && v is bool b && b;

    internal static bool IsAllowed(string functionName)
    {
        // A null or empty name is never allowed.
        if (string.IsNullOrEmpty(functionName)) return false;
        // Case-insensitive prefix match: "ListProjects" and "getCursor" pass, "SetCursor" does
        // not.
        foreach (var prefix in _readOnlyPrefixes)
            if (functionName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                return true;
        return false;
    }
}
