/*
 * Exposes the project's variables to MCP clients as tools for listing, batch add, update and
 * remove, and reading or setting runtime values. Each tool body runs inside Invoke, which logs the
 * call, times it, and turns any thrown exception into a failure response. Batch tools take a JSON
 * string, parse it into typed lists, and return a failure before calling the integration if
 * parsing fails. Integration calls are waited on synchronously. A Success result code maps to an
 * Ok response with selected fields. Anything else maps to Fail, with the integration's error text
 * or a fixed fallback message.
 */
using System.Diagnostics;
using System.Text.Json;
using System.ComponentModel;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using CyneRex.AI.MCP.Project.Abstractions.DTOs;
using CyneRex.AI.MCP.Project.Abstractions.Interfaces;
using CyneRex.AI.MCP.Project.DTOs;

namespace CyneRex.AI.MCP.Project.Tools;

[McpServerToolType]
public class VariableTools
{
    private readonly INeuroBotIntegration _neuroBotIntegration;
    private readonly ILogger<VariableTools> _logger;

    /// <summary>
    /// Web defaults match property names case-insensitively and use camelCase, so input such as
    /// "name" and "defaultValue" binds to the DTO properties.
    /// </summary>
    private static readonly JsonSerializerOptions VariableJsonOptions =
        new(JsonSerializerDefaults.Web);

    public VariableTools(
        INeuroBotIntegration neuroBotIntegration,
        ILogger<VariableTools> logger)
    {
        _neuroBotIntegration = neuroBotIntegration;
        _logger              = logger;
    }

    #region MCP Tools

    [McpServerTool(Name = nameof(GetVariables)), Description(
        "Returns every variable in the current project together with its full settings " +
        "(DefaultValue, Comment, Group). Read this BEFORE writing OwnCode|CSharp that touches " +
        "variables — values are accessed in C# as `project.Variables[\"Name\"].Value` " +
        "(runtime) or `.DefaultValue` (project-level default).")]
    public McpToolResponse GetVariables()
        => Invoke(nameof(GetVariables), () =>
        {
            // `.Result` blocks until the integration task finishes. A faulted task throws here,
            // and Invoke catches it.
            var result = _neuroBotIntegration.GetVariables().Result;
            // Only Success counts as success; every other result code becomes a failure response.
            return result.ResultCode == Abstractions.Enums.ResultCode.Success
                ? McpToolResponse.Ok(new { result.Variables, result.TotalCount })
                : McpToolResponse.Fail(result.Error ?? "Failed to get variables.");
        });

    [McpServerTool(Name = nameof(AddVariables)), Description(
        "Adds one or more variables in a single batch. The 'variables' argument is a JSON " +
        "array of VariableDefinition objects (Name is required; DefaultValue, Comment, Group " +
        "are optional; Group defaults to 'UserDefined'). Items are processed independently; " +
        "per-item outcomes come back in 'items'.")]
    public McpToolResponse AddVariables(
        [Description("JSON array of VariableDefinition, e.g. '[{\"name\":\"Counter\",\"defaultValue\":\"0\"},{\"name\":\"Url\"}]'")]
        string variables)
        => Invoke(nameof(AddVariables), () =>
        {
            // `error!` is safe to dereference because TryParseDefinitions always sets error when
            // it returns false. The integration is not called on bad input.
            if (!TryParseDefinitions<VariableDefinition>(variables, out var defs, out var error)) return McpToolResponse.Fail(error!);

            var result = _neuroBotIntegration.AddVariables(new AddVariablesInput { Variables = defs }).Result;
            return result.ResultCode == Abstractions.Enums.ResultCode.Success
                ? McpToolResponse.Ok(new { result.Items })
                : McpToolResponse.Fail(result.Error ?? "Failed to add variables.");
        }, parameters: $"count={CountOrZero(variables)}");

    [McpServerTool(Name = nameof(UpdateVariables)), Description(
        "Updates one or more variables in a single batch. Same DTO as AddVariables: Name " +
        "identifies the target; supply NewName to rename; any other field is optional and null " +
        "means 'do not change'. Renaming updates references throughout the project.")]
    public McpToolResponse UpdateVariables(
        [Description("JSON array of VariableDefinition. Set 'newName' to rename. Other fields are optional patches.")]
        string variables)
        => Invoke(nameof(UpdateVariables), () =>
        {
            if (!TryParseDefinitions<VariableDefinition>(variables, out var defs, out var error)) return McpToolResponse.Fail(error!);

            // The parsed list is passed on unfiltered, so an input of "[]" or "null" still reaches
            // the integration as an empty batch.
            var result = _neuroBotIntegration.UpdateVariables(new UpdateVariablesInput { Variables = defs }).Result;
            return result.ResultCode == Abstractions.Enums.ResultCode.Success
                ? McpToolResponse.Ok(new { result.Items })
                : McpToolResponse.Fail(result.Error ?? "Failed to update variables.");
        }, parameters: $"count={CountOrZero(variables)}");

    [McpServerTool(Name = nameof(RemoveVariables)), Description(
        "Removes one or more variables. Pass a JSON array of names. Per-item outcomes come back in 'items'.")]
    public McpToolResponse RemoveVariables(
        [Description("JSON array of variable names, e.g. '[\"Counter\",\"Url\"]'")]
        string names)
        => Invoke(nameof(RemoveVariables), () =>
        {
            // Any element that is not a string, as in '["A",2]', makes deserialization throw, so
            // the whole call fails before any name is removed.
            if (!TryParseNames(names, out var nameList, out var error)) return McpToolResponse.Fail(error!);

            var result = _neuroBotIntegration.RemoveVariables(new RemoveVariablesInput { Names = nameList }).Result;
            return result.ResultCode == Abstractions.Enums.ResultCode.Success
                ? McpToolResponse.Ok(new { result.Items })
                : McpToolResponse.Fail(result.Error ?? "Failed to remove variables.");
        }, parameters: $"count={CountOrZero(names)}");

    [McpServerTool(Name = nameof(GetVariableValue)), Description(
        "Gets the current runtime value and default value of a variable. The runtime value may differ from the default value during an active debug session.")]
    public McpToolResponse GetVariableValue(
        [Description("Name of the variable")] string name)
        => Invoke(nameof(GetVariableValue), () =>
        {
            // The name is passed unchecked; an empty or unknown name is left for the integration
            // to report.
            var result = _neuroBotIntegration.GetVariableValue(new GetVariableValueInput { Name = name }).Result;
            return result.ResultCode == Abstractions.Enums.ResultCode.Success
                ? McpToolResponse.Ok(new { result.Name, result.Value, result.DefaultValue })
                : McpToolResponse.Fail(result.Error ?? "Failed to get variable value.");
        }, parameters: $"name={name}");

    [McpServerTool(Name = nameof(SetVariableValue)), Description(
        "Sets the current runtime value of a variable. This affects the active debug session but does not change the project's default value.")]
    public McpToolResponse SetVariableValue(
        [Description("Name of the variable")] string name,
        [Description("The runtime value to set")] string value)
        => Invoke(nameof(SetVariableValue), () =>
        {
            var result = _neuroBotIntegration.SetVariableValue(
                new SetVariableValueInput { Name = name, Value = value }).Result;
            // Success carries a null body, so Invoke logs a body size of 0 for this tool.
            return result.ResultCode == Abstractions.Enums.ResultCode.Success
                ? McpToolResponse.Ok(null)
                : McpToolResponse.Fail(result.Error ?? "Failed to set variable value.");
        }, parameters: $"name={name}");

    #endregion

    #region Helpers

    // Decode helpers for the array-of-DTO tool parameters: bridge handlers expect typed lists,
    // not raw strings, and the per-item outcomes come back in the result.

    private static bool TryParseDefinitions<T>(string raw, out List<T> defs, out string? error)
    {
        // The out values are given placeholders first because every path must assign them. Callers
        // read defs only after a true return.
        defs = null!;
        error = null;
        try
        {
            // A literal JSON null deserializes to null and is replaced by an empty list, so "null"
            // behaves like "[]". A JSON object or scalar throws JsonException instead.
            defs = JsonSerializer.Deserialize<List<T>>(raw, VariableJsonOptions) ?? new List<T>();
            return true;
        }
        catch (JsonException ex)
        {
            // The serializer's message is forwarded so the MCP caller can see why the input was
            // rejected.
            error = "Invalid JSON: " + ex.Message;
            return false;
        }
    }

    private static bool TryParseNames(string raw, out List<string> names, out string? error)
    {
        names = null!;
        error = null;
        try
        {
            names = JsonSerializer.Deserialize<List<string>>(raw, VariableJsonOptions) ?? new List<string>();
            return true;
        }
        catch (JsonException ex)
        {
            error = "Invalid names JSON: " + ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Feeds only the log text and never affects the tool's result. It parses the input separately
    /// from the Try* helpers. A malformed or null input, or a non-array such as '{}', gives 0.
    /// '[1,2,3]' gives 3 even though those elements would fail DTO parsing.
    /// </summary>
    private static int CountOrZero(string raw)
    {
        try
        {
            using var doc = JsonDocument.Parse(raw);
            return doc.RootElement.ValueKind == JsonValueKind.Array ? doc.RootElement.GetArrayLength() : 0;
        }
        catch { return 0; }
    }

    private McpToolResponse Invoke(
        string toolName,
        Func<McpToolResponse> action,
        string? parameters = null)
    {
        // With no parameters the suffix is empty, so GetVariables logs just "invoked".
        _logger.LogInformation("[McpTool] {ToolName} invoked{Params}",
            toolName, parameters != null ? $" with: {parameters}" : "");

        var sw = Stopwatch.StartNew();
        try
        {
            var response = action();
            sw.Stop();
            // A rough size measure: the length of the body's ToString text, or 0 when the body is
            // null.
            var bodySize = response.Body?.ToString()?.Length ?? 0;
            if (response.Success)
                _logger.LogInformation("[McpTool] {ToolName} completed in {ElapsedMs}ms, response body size: {BodySize} chars",
                    toolName, sw.ElapsedMilliseconds, bodySize);
            else
                _logger.LogWarning("[McpTool] {ToolName} returned failure in {ElapsedMs}ms: {Error}",
                    toolName, sw.ElapsedMilliseconds, response.Error);
            return response;
        }
        catch (Exception ex)
        {
            // Any exception from the tool body, including one thrown through `.Result`, is logged
            // with its stack. It is then returned as a failure carrying only its message, so it
            // does not reach the MCP server as a thrown exception.
            sw.Stop();
            _logger.LogError(ex, "[McpTool] {ToolName} FAILED after {ElapsedMs}ms", toolName, sw.ElapsedMilliseconds);
            return McpToolResponse.Fail(ex.Message);
        }
    }

    #endregion
}
