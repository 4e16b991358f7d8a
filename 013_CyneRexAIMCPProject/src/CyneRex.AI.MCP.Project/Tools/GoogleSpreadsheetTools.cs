/*
 * Exposes four MCP tools that list, add, update and remove Google Spreadsheet statics by
 * delegating to INeuroBotIntegration. The tools that take JSON strings parse them first with
 * TryParseDefinitions or TryParseNames, and return a failure without calling the integration when
 * parsing fails. Every tool body runs inside Invoke, which logs the call, its elapsed time and its
 * outcome, and turns any thrown exception into a failure response. The integration's tasks are
 * blocked on with .Result, so each tool call completes synchronously.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.Json;

using Microsoft.Extensions.Logging;

using ModelContextProtocol.Server;

using CyneRex.AI.MCP.Project.Abstractions.Interfaces;
using CyneRex.AI.MCP.Project.DTOs;

namespace CyneRex.AI.MCP.Project.Tools;

/// <summary>
/// MCP tools for managing Google Spreadsheet statics in ZenvalorPoster projects.
/// </summary>
public class GoogleSpreadsheetTools
{
    private readonly INeuroBotIntegration _neuroBotIntegration;
    private readonly ILogger<GoogleSpreadsheetTools> _logger;
    /// <summary>
    /// Shared by both parsers; web defaults match camelCase keys case-insensitively, so
    /// "colSeparator" in the examples binds to ColSeparator.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    public GoogleSpreadsheetTools(INeuroBotIntegration neuroBotIntegration, ILogger<GoogleSpreadsheetTools> logger)
    {
        _neuroBotIntegration = neuroBotIntegration;
        _logger = logger;
    }

    [Description(
        "Returns every GoogleSpreadsheet static in the current project together with its " +
        "full settings (BindedURL, SyncWithGoogle, ColSeparator, RowSeparator, " +
        "IsFirstRowContainsHeaders, IsUseAtomicAppending, IsMemorizePinnedRowsAndCols, " +
        "DefaultItems). GoogleSpreadsheet statics are DISTINCT from regular Table statics " +
        "(see GetTables) — they are the only valid target for the BindToGoogle and Reload " +
        "actions; regular Tables use BindToFile.")]
    [McpServerTool(Name = nameof(GetGoogleSpreadsheets))]
    public McpToolResponse GetGoogleSpreadsheets()
    {
        // .Result blocks until the integration task finishes; if the task faults, the
        // AggregateException reaches Invoke's catch and its message is returned.
        return Invoke("GetGoogleSpreadsheets", () =>
        {
            var result = _neuroBotIntegration.GetGoogleSpreadsheets().Result;
            // Any non-success code becomes a failure, using the integration's error text or a
            // fixed fallback.
            if (result.ResultCode != Abstractions.Enums.ResultCode.Success)
                return McpToolResponse.Fail(result.Error ?? "Failed to get google spreadsheets.");

            return McpToolResponse.Ok(new { googleSpreadsheets = result.GoogleSpreadsheets });
        });
    }

    [Description(
        "Adds one or more GoogleSpreadsheet statics in a single batch. Required: Name. " +
        "Optional: BindedURL, SyncWithGoogle, ColSeparator, ColSeparatorType, RowSeparator, " +
        "RowSeparatorType, IsFirstRowContainsHeaders, IsUseAtomicAppending, " +
        "IsMemorizePinnedRowsAndCols, DefaultItems. Use this BEFORE emitting a BindToGoogle " +
        "action: the action's Table parameter must reference a GoogleSpreadsheet static " +
        "(created here) — pointing at a regular Table static causes ProjectMaker to silently " +
        "rewrite the action to BindToFile. Per-item outcomes come back in 'items'.")]
    [McpServerTool(Name = nameof(AddGoogleSpreadsheets))]
    public McpToolResponse AddGoogleSpreadsheets(
        [Description("JSON array of GoogleSpreadsheetDefinition, e.g. " +
                     "'[{\"name\":\"Sales\",\"colSeparator\":\";\",\"isFirstRowContainsHeaders\":true}]'.")]
        string googleSpreadsheets)
    {
        return Invoke("AddGoogleSpreadsheets", () =>
        {
            // Invalid JSON stops here before any integration call; error is always set when the
            // parser returns false.
            if (!TryParseDefinitions(googleSpreadsheets, out var defs, out var error))
                return McpToolResponse.Fail(error!);

            // defs is non-null on the success path because a JSON null was replaced by an empty
            // list.
            var result = _neuroBotIntegration.AddGoogleSpreadsheets(new()
            {
                GoogleSpreadsheets = defs!
            }).Result;

            if (result.ResultCode != Abstractions.Enums.ResultCode.Success)
                return McpToolResponse.Fail(result.Error ?? "Failed to add google spreadsheets.");

            return McpToolResponse.Ok(new { items = result.Items });
        }, $"count={CountOrZero(googleSpreadsheets)}");
    }

    [Description(
        "Updates one or more GoogleSpreadsheet statics in a single batch. Same DTO as " +
        "AddGoogleSpreadsheets: Name identifies the target; supply NewName to rename; any " +
        "other field is optional and null means 'do not change'. Renaming updates references " +
        "throughout the project.")]
    [McpServerTool(Name = nameof(UpdateGoogleSpreadsheets))]
    public McpToolResponse UpdateGoogleSpreadsheets(
        [Description("JSON array of GoogleSpreadsheetDefinition. Set 'newName' to rename. " +
                     "Other fields are optional patches.")]
        string googleSpreadsheets)
    {
        return Invoke("UpdateGoogleSpreadsheets", () =>
        {
            // Same parse-then-delegate sequence as AddGoogleSpreadsheets; null fields in each
            // definition are passed through as "leave unchanged".
            if (!TryParseDefinitions(googleSpreadsheets, out var defs, out var error))
                return McpToolResponse.Fail(error!);

            var result = _neuroBotIntegration.UpdateGoogleSpreadsheets(new()
            {
                GoogleSpreadsheets = defs!
            }).Result;

            if (result.ResultCode != Abstractions.Enums.ResultCode.Success)
                return McpToolResponse.Fail(result.Error ?? "Failed to update google spreadsheets.");

            return McpToolResponse.Ok(new { items = result.Items });
        }, $"count={CountOrZero(googleSpreadsheets)}");
    }

    [Description(
        "Removes one or more GoogleSpreadsheet statics. Pass a JSON array of names. Per-item " +
        "outcomes come back in 'items'.")]
    [McpServerTool(Name = nameof(RemoveGoogleSpreadsheets))]
    public McpToolResponse RemoveGoogleSpreadsheets(
        [Description("JSON array of GoogleSpreadsheet names, e.g. '[\"Sales\",\"Inventory\"]'")]
        string names)
    {
        return Invoke("RemoveGoogleSpreadsheets", () =>
        {
            // A names array holding a non-string element, such as '["Sales", 5]', throws
            // JsonException and fails here.
            if (!TryParseNames(names, out var nameList, out var error))
                return McpToolResponse.Fail(error!);

            var result = _neuroBotIntegration.RemoveGoogleSpreadsheets(new()
            {
                Names = nameList!
            }).Result;

            if (result.ResultCode != Abstractions.Enums.ResultCode.Success)
                return McpToolResponse.Fail(result.Error ?? "Failed to remove google spreadsheets.");

            return McpToolResponse.Ok(new { items = result.Items });
        }, $"count={CountOrZero(names)}");
    }

    /// <summary>
    /// A JSON literal null yields an empty list and returns true, so an empty batch is sent. Only
    /// JsonException is caught; a null raw string throws ArgumentNullException, which Invoke turns
    /// into a failure.
    /// </summary>
    private static bool TryParseDefinitions(string raw,
        out List<Abstractions.DTOs.GoogleSpreadsheetDefinition>? defs, out string? error)
    {
        defs = null;
        error = null;
        try
        {
            defs = JsonSerializer.Deserialize<List<Abstractions.DTOs.GoogleSpreadsheetDefinition>>(raw, JsonOptions)
                   ?? new();
            return true;
        }
        catch (JsonException ex)
        {
            error = $"Invalid JSON: {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// For example, '["Sales","Inventory"]' produces a two-element list. Error handling matches
    /// TryParseDefinitions, with its own message prefix.
    /// </summary>
    private static bool TryParseNames(string raw,
        out List<string>? names, out string? error)
    {
        names = null;
        error = null;
        try
        {
            names = JsonSerializer.Deserialize<List<string>>(raw, JsonOptions) ?? new();
            return true;
        }
        catch (JsonException ex)
        {
            error = $"Invalid names JSON: {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Used only for log text. '[{"name":"A"},{"name":"B"}]' gives 2, an object or scalar root
    /// gives 0, and any parse failure, null input included, also gives 0, so logging never throws.
    /// </summary>
    private static int CountOrZero(string raw)
    {
        try
        {
            using var doc = System.Text.Json.JsonDocument.Parse(raw);
            return doc.RootElement.ValueKind == System.Text.Json.JsonValueKind.Array
                ? doc.RootElement.GetArrayLength()
                : 0;
        }
        catch
        {
            return 0;
        }
    }

    private McpToolResponse Invoke(string toolName, Func<McpToolResponse> action, string? parameters = null)
    {
        // The " with: ..." suffix appears only when parameters were supplied;
        // GetGoogleSpreadsheets passes none.
        _logger.LogInformation("[McpTool] {ToolName} invoked{Params}", toolName, parameters != null ? $" with: {parameters}" : "");
        var stopwatch = Stopwatch.StartNew();
        try
        {
            var response = action();
            stopwatch.Stop();
            // Size is the length of Body's ToString output, or 0 when Body is null; it is not the
            // size of the serialized JSON.
            var bodySize = response.Body?.ToString()?.Length ?? 0;
            // Successful responses log at Information; failure responses returned by the action
            // log at Warning with their error.
            if (response.Success)
                _logger.LogInformation("[McpTool] {ToolName} completed in {ElapsedMs}ms, response body size: {BodySize} chars",
                    toolName, stopwatch.ElapsedMilliseconds, bodySize);
            else
                _logger.LogWarning("[McpTool] {ToolName} returned failure in {ElapsedMs}ms: {Error}",
                    toolName, stopwatch.ElapsedMilliseconds, response.Error);
            return response;
        }
        catch (System.Exception ex)
        {
            // Exceptions thrown by the action, including faults surfaced through .Result, are
            // logged with the stack trace, and only the message is returned to the caller.
            stopwatch.Stop();
            _logger.LogError(ex, "[McpTool] {ToolName} FAILED after {ElapsedMs}ms", toolName, stopwatch.ElapsedMilliseconds);
            return McpToolResponse.Fail(ex.Message);
        }
    }
}
