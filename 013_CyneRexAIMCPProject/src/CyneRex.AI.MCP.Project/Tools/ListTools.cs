/*
 * Exposes project lists as MCP tools: reading all lists, adding, updating and removing list
 * definitions in batches, and reading or appending list items. Each tool body runs inside Invoke,
 * which logs the call with a short parameter summary, times it, and turns any thrown exception
 * into a failed McpToolResponse. JSON string arguments are parsed here first, so malformed input
 * fails before INeuroBotIntegration is called. Each integration call is awaited synchronously with
 * .Result. A non-OK ResultCode becomes a failure carrying the integration's error, or a fixed
 * fallback message when that error is null.
 */
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.Json;
using CyneRex.AI.MCP.Project.Abstractions.DTOs;
using CyneRex.AI.MCP.Project.Abstractions.Interfaces;
using CyneRex.AI.MCP.Project.DTOs;

namespace CyneRex.AI.MCP.Project.Tools;

public class ListTools
{
    /// <summary>
    /// Web defaults make property matching case-insensitive and use camelCase names, so keys such
    /// as 'name' and 'splitter' from the tool examples bind regardless of casing. It is static so
    /// one options instance serves every parse.
    /// </summary>
    private static readonly JsonSerializerOptions ListJsonOptions = new(JsonSerializerDefaults.Web);

    private readonly INeuroBotIntegration _neuroBotIntegration;
    private readonly Microsoft.Extensions.Logging.ILogger<ListTools> _logger;

    public ListTools(INeuroBotIntegration neuroBotIntegration, Microsoft.Extensions.Logging.ILogger<ListTools> logger)
    {
        _neuroBotIntegration = neuroBotIntegration;
        _logger = logger;
    }

    /// <summary>
    /// The MCP tool name comes from nameof, so renaming the method also renames the tool that
    /// clients call; the Description text is what clients read to decide how to call it.
    /// </summary>
    [McpServerTool(Name = nameof(GetLists))]
    [Description("Returns every list in the current project together with its full settings (Splitter, SplitterType, BindToFile/SyncWithFile/BindedFile, LeaveBlankFile, DefaultItems). Read this BEFORE writing OwnCode|CSharp that touches lists — values are accessed in C# as `project.Lists[\"Name\"]` and the list-level settings (e.g. Splitter) live on each list, not on `project`.")]
    public McpToolResponse GetLists()
    {
        return Invoke(nameof(GetLists), () =>
        {
            // .Result blocks until the integration task completes; a faulted task throws
            // AggregateException, which Invoke catches and reports as a failure.
            var result = _neuroBotIntegration.GetLists().Result;
            if (result.ResultCode != Abstractions.Enums.ResultCode.OK)
                return McpToolResponse.Fail(result.Error ?? "Failed to get lists.");
            // The lists are wrapped in an anonymous object so the body exposes a 'lists' property
            // rather than a bare array.
            return McpToolResponse.Ok(new { lists = result.Lists });
        });
    }

    [McpServerTool(Name = nameof(AddLists))]
    [Description("Adds one or more lists to the current project in a single batch. The 'lists' argument is a JSON array of ListDefinition objects (Name is required; Splitter, SplitterType, BindToFile, SyncWithFile, BindedFile, LeaveBlankFile, DefaultItems are optional). Items are processed independently — a failure on one does not abort the rest; per-item outcomes come back in 'items'.")]
    public McpToolResponse AddLists(
        [Description("JSON array of ListDefinition, e.g. '[{\"name\":\"Names\"},{\"name\":\"Prices\",\"splitter\":\";\",\"splitterType\":\"Text\"}]'")] string lists)
    {
        // The count summary is evaluated before Invoke runs the lambda, so the log shows the raw
        // array length even when parsing fails later.
        return Invoke(nameof(AddLists), () =>
        {
            // Parsing first means bad JSON returns a failure without reaching the integration;
            // error is always set when parsing fails. A JSON null literal parses to an empty list
            // and is sent on as an empty batch.
            if (!TryParseDefinitions<Abstractions.DTOs.ListDefinition>(lists, out var defs, out var error))
                return McpToolResponse.Fail(error!);

            // defs is non-null after a successful parse, so ! only satisfies nullable analysis. A
            // non-OK ResultCode fails the whole call, while per-item outcomes pass through
            // unchanged in 'items'.
            var result = _neuroBotIntegration.AddLists(new AddListsInput { Lists = defs! }).Result;
            if (result.ResultCode != Abstractions.Enums.ResultCode.OK)
                return McpToolResponse.Fail(result.Error ?? "Failed to add lists.");
            return McpToolResponse.Ok(new { items = result.Items });
        }, $"count={CountOrZero(lists)}");
    }

    [McpServerTool(Name = nameof(UpdateLists))]
    [Description("Updates one or more existing lists in a single batch. Same DTO as AddLists: Name identifies the target list; supply NewName to rename; any other field is optional and null means 'do not change'. Renaming updates references throughout the project.")]
    public McpToolResponse UpdateLists(
        [Description("JSON array of ListDefinition. Set 'newName' to rename. Other fields are optional patches.")] string lists)
    {
        return Invoke(nameof(UpdateLists), () =>
        {
            // Reuses the ListDefinition parser, so an update batch accepts exactly the JSON shape
            // AddLists accepts.
            if (!TryParseDefinitions<Abstractions.DTOs.ListDefinition>(lists, out var defs, out var error))
                return McpToolResponse.Fail(error!);

            var result = _neuroBotIntegration.UpdateLists(new UpdateListsInput { Lists = defs! }).Result;
            if (result.ResultCode != Abstractions.Enums.ResultCode.OK)
                return McpToolResponse.Fail(result.Error ?? "Failed to update lists.");
            return McpToolResponse.Ok(new { items = result.Items });
        }, $"count={CountOrZero(lists)}");
    }

    [McpServerTool(Name = nameof(RemoveLists))]
    [Description("Removes one or more lists from the current project. Pass a JSON array of names. Per-item outcomes come back in 'items'.")]
    public McpToolResponse RemoveLists(
        [Description("JSON array of list names, e.g. '[\"Names\",\"Prices\"]'")] string names)
    {
        return Invoke(nameof(RemoveLists), () =>
        {
            // Every element must be a JSON string; for example '["Names",1]' makes the serializer
            // throw, and the tool fails with the 'Invalid names JSON' message.
            if (!TryParseNames(names, out var nameList, out var error))
                return McpToolResponse.Fail(error!);

            var result = _neuroBotIntegration.RemoveLists(new RemoveListsInput { Names = nameList! }).Result;
            if (result.ResultCode != Abstractions.Enums.ResultCode.OK)
                return McpToolResponse.Fail(result.Error ?? "Failed to remove lists.");
            return McpToolResponse.Ok(new { items = result.Items });
        }, $"count={CountOrZero(names)}");
    }

    [McpServerTool(Name = nameof(GetListItems))]
    [Description("Gets the current items of a list — this is the LIVE runtime state. After cubes like HtmlElement|ParsePage, List|Add or OwnCode|CSharp run via ExecuteAction, the items they appended are returned here. Before any execution the list contains its project-level default items (the same ones AddListItems writes to). Returns up to 'take' items starting from 'skip'; consult totalCount for paging.")]
    public McpToolResponse GetListItems(
        [Description("Name of the list")] string name,
        [Description("Number of items to skip for pagination. Default is 0.")] int skip = 0,
        [Description("Maximum number of items to return. Default is 1000.")] int take = 1000)
    {
        return Invoke(nameof(GetListItems), () =>
        {
            // skip and take are forwarded as given, with no range check in this method.
            var result = _neuroBotIntegration.GetListItems(new GetListItemsInput
            {
                Name = name,
                Skip = skip,
                Take = take
            }).Result;

            if (result.ResultCode != Abstractions.Enums.ResultCode.OK)
                return McpToolResponse.Fail(result.Error ?? "Failed to get list items.");

            // totalCount comes back with the page so callers can page on; for example skip=0,
            // take=1000 and totalCount=2500 leaves two more pages, at skip=1000 and skip=2000.
            return McpToolResponse.Ok(new { name = result.Name, items = result.Items, totalCount = result.TotalCount });
        }, $"name={name}, skip={skip}, take={take}");
    }

    [McpServerTool(Name = nameof(AddListItems))]
    [Description("Adds items to an existing list in the current project. Appends to any items already in the list.")]
    public McpToolResponse AddListItems(
        [Description("Name of the list")] string name,
        [Description("JSON array of items to add to the list, e.g. '[\"item1\", \"item2\"]'")] string items)
    {
        return Invoke(nameof(AddListItems), () =>
        {
            string[] itemArray;
            try
            {
                // Uses the default serializer options rather than ListJsonOptions, which makes no
                // difference for a plain string array. A JSON null literal becomes an empty array,
                // so the integration is still called with zero items.
                itemArray = JsonSerializer.Deserialize<string[]>(items) ?? Array.Empty<string>();
            }
            catch (JsonException ex)
            {
                // Only JsonException is caught here; a null items argument makes Deserialize throw
                // ArgumentNullException, which Invoke's catch turns into a failure.
                return McpToolResponse.Fail($"Invalid items JSON: {ex.Message}");
            }

            var result = _neuroBotIntegration.AddListItems(new AddListItemsInput
            {
                Name = name,
                Items = itemArray
            }).Result;

            if (result.ResultCode != Abstractions.Enums.ResultCode.OK)
                return McpToolResponse.Fail(result.Error ?? "Failed to add list items.");

            // A successful add carries no body, so Invoke logs a body size of 0.
            return McpToolResponse.Ok(null);
        }, $"name={name}");
    }

    /// <summary>
    /// On success, defs holds the parsed list (empty for a JSON null) and error stays null. On a
    /// JsonException, defs stays null and error carries the serializer message after an 'Invalid
    /// JSON' prefix. Other exceptions, such as ArgumentNullException for a null raw string,
    /// propagate to Invoke.
    /// </summary>
    private static bool TryParseDefinitions<T>(string raw, out List<T>? defs, out string? error)
    {
        defs = null;
        error = null;
        try
        {
            defs = JsonSerializer.Deserialize<List<T>>(raw, ListJsonOptions) ?? new List<T>();
            return true;
        }
        catch (JsonException ex)
        {
            error = $"Invalid JSON: {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Same contract as TryParseDefinitions, but typed to strings and with its own error prefix, so
    /// a bad names array reads differently from a bad definitions array.
    /// </summary>
    private static bool TryParseNames(string raw, out List<string>? names, out string? error)
    {
        names = null;
        error = null;
        try
        {
            names = JsonSerializer.Deserialize<List<string>>(raw, ListJsonOptions) ?? new List<string>();
            return true;
        }
        catch (JsonException ex)
        {
            error = $"Invalid names JSON: {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Serves only as the log-summary counter, so it never throws: malformed text, a null string or
    /// non-array JSON all give 0. For example '[{"name":"A"},{"name":"B"}]' gives 2 and
    /// '{"name":"A"}' gives 0.
    /// </summary>
    private static int CountOrZero(string raw)
    {
        try
        {
            using var doc = JsonDocument.Parse(raw);
            return doc.RootElement.ValueKind == JsonValueKind.Array ? doc.RootElement.GetArrayLength() : 0;
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// Common wrapper for every tool here. It logs the call with the optional parameter summary, or
    /// with no suffix when parameters is null, runs the action and logs the elapsed time. On
    /// success it also logs the body size; on failure it logs the error. No exception from the
    /// action escapes to the MCP host: it is logged with its stack trace and returned as
    /// McpToolResponse.Fail with the exception's message.
    /// </summary>
    private McpToolResponse Invoke(string toolName, Func<McpToolResponse> action, string? parameters = null)
    {
        _logger.LogInformation("[McpTool] {ToolName} invoked{Params}", toolName, parameters != null ? $" with: {parameters}" : "");
        var stopwatch = Stopwatch.StartNew();
        try
        {
            var response = action();
            stopwatch.Stop();
            // The size is the length of Body.ToString() and serves only as a rough indicator in
            // the log; a null body counts as 0.
            var bodySize = response.Body?.ToString()?.Length ?? 0;
            if (response.Success)
                _logger.LogInformation("[McpTool] {ToolName} completed in {ElapsedMs}ms, response body size: {BodySize} chars", toolName, stopwatch.ElapsedMilliseconds, bodySize);
            else
                _logger.LogWarning("[McpTool] {ToolName} returned failure in {ElapsedMs}ms: {Error}", toolName, stopwatch.ElapsedMilliseconds, response.Error);
            return response;
        }
        catch (Exception ex)
        {
            stopwatch.Stop();
            _logger.LogError(ex, "[McpTool] {ToolName} FAILED after {ElapsedMs}ms", toolName, stopwatch.ElapsedMilliseconds);
            return McpToolResponse.Fail(ex.Message);
        }
    }
}
