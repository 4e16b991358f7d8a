/*
 * Wraps each MCP tool call against the Android service with logging: start with optional
 * parameters, then elapsed time and result size, or the failure. Derived tool classes pass their
 * tool name and a delegate that calls the injected service.
 */
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using CyneRex.AI.MCP.Android.Abstractions.Interfaces;

namespace CyneRex.AI.MCP.Android.McpTools.Abstraction;
public abstract class BaseTools
{
    protected readonly IAndroidService _androidService;
    protected readonly ILogger _logger;

    protected BaseTools(IAndroidService androidService, ILogger logger)
    {
        _androidService = androidService;
        _logger = logger;
    }

    protected async Task<T> InvokeAsync<T>(string toolName, Func<Task<T>> action, string? parameters = null)
    {
        _logger.LogInformation("[McpTool] {ToolName} invoked{Params}",
            toolName,
            parameters != null ? " with: " + parameters : "");

        var sw = Stopwatch.StartNew();
        try
        {
            var result = await action().ConfigureAwait(false);
            sw.Stop();
            // Size is the length of the result's ToString text, or 0 for a null result.
            var resultSize = result?.ToString()?.Length ?? 0;
            _logger.LogInformation("[McpTool] {ToolName} completed in {ElapsedMs}ms, result size: {ResultSize} chars",
                toolName, sw.ElapsedMilliseconds, resultSize);
            return result;
        }
        catch (Exception ex)
        {
            sw.Stop();
            _logger.LogError(ex, "[McpTool] {ToolName} FAILED after {ElapsedMs}ms", toolName, sw.ElapsedMilliseconds);
            // Rethrows after logging so the caller still gets the original exception and stack
            // trace.
            throw;
        }
    }
}
