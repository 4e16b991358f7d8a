using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using CyneRex.AI.MCP.Project.Abstractions.DTOs;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;
using CyneRex.AI.MCP.Project.Abstractions.Enums;
using CyneRex.AI.MCP.Project.Abstractions.Interfaces;
using CyneRex.AI.MCP.Project.DTOs;

namespace CyneRex.AI.MCP.Project.Tools;

/// <summary>
/// MCP tool surface for the ZenviRex project's <b>Tables</b>.
/// Every tool is a thin wrapper over an <see cref="INeuroBotIntegration"/> call.
/// </summary>
/// <remarks>
/// <para>
/// Every mutator / batch response carries a per-item <b>outcome</b> array in <c>items</c>.
/// </para>
/// <para>
/// <b>Batch DTO shape.</b> <c>AddTables</c>, <c>UpdateTables</c> and <c>RemoveTables</c> take a JSON array passed as
/// a single string argument (not multiple repeated parameters).
/// </para>
/// </remarks>
[McpServerToolType]
public class TableTools
{
    private readonly INeuroBotIntegration _neuroBotIntegration;
    private readonly ILogger<TableTools> _logger;

    /// <summary>Initializes a new instance of <see cref="TableTools"/>.</summary>
    /// <param name="neuroBotIntegration">Bridge to the ZenviRex engine API.</param>
    /// <param name="logger">Diagnostic logger.</param>
    public TableTools(INeuroBotIntegration neuroBotIntegration, ILogger<TableTools> logger)
    {
        _neuroBotIntegration = neuroBotIntegration;
        _logger = logger;
    }

    // GET snapshot ------------------------------------------------------------------------------------------

    /// <summary>
    /// Returns the project's full table list with per-table settings (separators, type-parsing flags, binding flags,
    /// default items). Renames are done through <see cref="UpdateTables"/> with <c>newName</c> set.
    /// </summary>
    [McpServerTool(Name = nameof(GetTables)), Description("Returns every table in the current project together with its full settings (ColSeparator, RowSeparator, CsvSeparator, IsFirstRowContainsHeaders, BindToFile/SyncWithFile/BindedFile, UseSpecializedFormat, LeaveBlankFile, TryParseType, IsCorrectDisplayInExcel, DefaultItems). Read this BEFORE writing OwnCode|CSharp that touches tables — values are accessed in C# as `project.Tables[\"Name\"]` and per-table settings (ColSeparator, RowSeparator, CsvSeparator) live on the table object. There is NO `project.Separator` property.")]
    public McpToolResponse GetTables()
    {
        return Invoke("GetTables", () =>
        {
            var response = _neuroBotIntegration.GetTables().Result;
            if (response.ResultCode != ResultCode.Success)
            {
                return McpToolResponse.Fail(response.Error ?? "Failed to get tables.");
            }

            return McpToolResponse.Ok(new
            {
                tables = response.Tables
            });
        });
    }

    // AddTables (batch) -------------------------------------------------------------------------------------

    /// <summary>
    /// Creates one or more tables in a single batch. Pass a JSON array of <see cref="TableDefinition"/>; <c>name</c>
    /// is required, every other field is optional.
    /// Per-item outcomes come back in <c>items</c>.
    /// </summary>
    [McpServerTool(Name = nameof(AddTables)), Description("Adds one or more tables in a single batch. CANONICAL way to seed a table with both columns and headers: pass `defaultItems` as a 2-D array where the FIRST row is the header names and `isFirstRowContainsHeaders=true`. Tables created this way already have all columns AND headers in one call — no need for follow-up AddTableColumn / AddTableRow. Other fields are optional (Name required; ColSeparator, ColSeparatorType, RowSeparator, RowSeparatorType, CsvSeparator, BindToFile, SyncWithFile, BindedFile, UseSpecializedFormat, LeaveBlankFile, TryParseType, IsCorrectDisplayInExcel). Per-item outcomes come back in 'items'.")]
    public McpToolResponse AddTables(
        [Description("JSON array of TableDefinition. To create a table with headers in one call: '[{\"name\":\"Products\",\"colSeparator\":\";\",\"isFirstRowContainsHeaders\":true,\"defaultItems\":[[\"Title\",\"Price\",\"Url\"]]}]'. defaultItems accepts a 2-D array of strings (rows × cells); the MCP layer flattens it to the engine's string format using the table's separators.")] string tables)
    {
        return Invoke("AddTables", () =>
        {
            if (!TryParseTableDefinitions(tables, out var defs, out var error))
                return McpToolResponse.Fail(error!);

            var result = _neuroBotIntegration.AddTables(new AddTablesInput { Tables = defs! }).Result;
            if (result.ResultCode != ResultCode.Success)
                return McpToolResponse.Fail(result.Error ?? "Failed to add tables.");

            return McpToolResponse.Ok(new { items = result.Items });
        }, parameters: $"count={CountOrZero(tables)}");
    }

    /// <summary>
    /// Updates one or more tables in a single batch. Same DTO as <see cref="AddTables"/>; matched by <c>name</c>.
    /// Setting <c>newName</c> to a non-empty value renames; otherwise leaves the existing name. Other fields are
    /// optional patches — null means "leave the current value".
    /// </summary>
    [McpServerTool(Name = nameof(UpdateTables)), Description("Updates one or more tables in a single batch. Same DTO as AddTables: Name identifies the target; supply NewName to rename; any other field is optional and null means 'do not change'. Renaming updates references throughout the project.")]
    public McpToolResponse UpdateTables(
        [Description("JSON array of TableDefinition. Set 'newName' to rename. Other fields are optional patches.")] string tables)
    {
        return Invoke("UpdateTables", () =>
        {
            var current = new Lazy<IList<TableDefinition>?>(() => _neuroBotIntegration.GetTables().Result.Tables);
            if (!TryParseTableDefinitions(tables, out var defs, out var error,
                    name => current.Value?.FirstOrDefault(t => t.Name == name)))
                return McpToolResponse.Fail(error!);

            var result = _neuroBotIntegration.UpdateTables(new UpdateTablesInput { Tables = defs! }).Result;
            if (result.ResultCode != ResultCode.Success)
                return McpToolResponse.Fail(result.Error ?? "Failed to update tables.");

            return McpToolResponse.Ok(new { items = result.Items });
        }, parameters: $"count={CountOrZero(tables)}");
    }

    /// <summary>
    /// Removes one or more tables by name in a single batch. Pass a JSON array of names. Per-name outcomes come back in <c>items</c>.
    /// </summary>
    [McpServerTool(Name = nameof(RemoveTables)), Description("Removes one or more tables. Pass a JSON array of names. Per-item outcomes come back in 'items'.")]
    public McpToolResponse RemoveTables(
        [Description("JSON array of table names, e.g. '[\"Products\",\"Orders\"]'")] string names)
    {
        return Invoke("RemoveTables", () =>
        {
            if (!TryParseNames(names, out var nameList, out var error))
                return McpToolResponse.Fail(error!);

            var result = _neuroBotIntegration.RemoveTables(new RemoveTablesInput { Names = nameList! }).Result;
            if (result.ResultCode != ResultCode.Success)
                return McpToolResponse.Fail(result.Error ?? "Failed to remove tables.");

            return McpToolResponse.Ok(new { items = result.Items });
        }, parameters: $"count={CountOrZero(names)}");
    }

    /// <summary>
    /// Returns the column topology of a single table (column keys + header flag + header values).
    /// </summary>
    [McpServerTool(Name = nameof(GetTableColumns)), Description("Gets the columns of a table. Returns column keys (A, B, C...), whether the first row contains headers, and the header values if applicable.")]
    public McpToolResponse GetTableColumns(
        [Description("Name of the table")] string name)
    {
        return Invoke("GetTableColumns", () =>
        {
            var input = new GetTableColumnsInput { Name = name };
            var response = _neuroBotIntegration.GetTableColumns(input).Result;
            if (response.ResultCode != ResultCode.Success)
            {
                return McpToolResponse.Fail(response.Error ?? "Failed to get table columns.");
            }

            return McpToolResponse.Ok(new
            {
                columns = response.Columns,
                hasHeaders = response.HasHeaders,
                columnHeaders = response.ColumnHeaders
            });
        }, parameters: $"name={name}");
    }

    /// <summary>
    /// Appends a new empty column to a table. The new column is given the next key (<c>A</c>, <c>B</c>, …).
    /// </summary>
    [McpServerTool(Name = nameof(AddTableColumn)), Description("Appends a single empty column to an existing table; the new column gets the next Excel-style key (A, B, C...). Columns have no name field — when `IsFirstRowContainsHeaders=true` the header text is the value at row 0 / column N. Prefer creating tables with `AddTables` + `defaultItems` (one call seeds columns AND headers) over calling this N times.")]
    public McpToolResponse AddTableColumn(
        [Description("Name of the table to append a column to.")] string name)
    {
        return Invoke("AddTableColumn", () =>
        {
            var input = new AddTableColumnInput { Name = name };
            var response = _neuroBotIntegration.AddTableColumn(input).Result;
            if (response.ResultCode != ResultCode.Success)
            {
                return McpToolResponse.Fail(response.Error ?? "Failed to add table column.");
            }

            return McpToolResponse.Ok(new { column = response.ColumnName });
        }, parameters: $"name={name}");
    }

    /// <summary>
    /// Returns rows (cells only) of a table with optional skip/take pagination. <c>totalCount</c> on the response
    /// reports the full row count so callers can decide whether to page.
    /// </summary>
    [McpServerTool(Name = nameof(GetTableRows)), Description("Gets rows of a table. Returns up to 'take' rows starting from 'skip'. Each row is an array of cell values ordered by column (A, B, C...). Use totalCount in the response to determine if more pages exist.")]
    public McpToolResponse GetTableRows(
        [Description("Name of the table")] string name,
        [Description("Number of rows to skip for pagination. Default is 0.")] int skip = 0,
        [Description("Maximum number of rows to return. Default is 1000.")] int take = 1000)
    {
        return Invoke("GetTableRows", () =>
        {
            var input = new GetTableRowsInput { Name = name, Skip = skip, Take = take };
            var response = _neuroBotIntegration.GetTableRows(input).Result;
            if (response.ResultCode != ResultCode.Success)
            {
                return McpToolResponse.Fail(response.Error ?? "Failed to get table rows.");
            }

            return McpToolResponse.Ok(new
            {
                columns = response.Columns,
                rows = response.Rows,
                totalCount = response.TotalCount
            });
        }, parameters: $"name={name}, skip={skip}, take={take}");
    }

    /// <summary>
    /// Appends a single row to a table. <c>values</c> is a JSON array, one entry per column (<c>A</c>, <c>B</c>, …); missing
    /// trailing values default to empty string. For batches of rows, prefer editing the table's <c>DefaultItems</c>
    /// through <see cref="AddTables"/> / <see cref="UpdateTables"/>.
    /// </summary>
    [McpServerTool(Name = nameof(AddTableRow)), Description("Appends a single row to a table. Values map to columns A, B, C... in order; missing values default to empty string. NOT for setting headers on a brand-new table — use `AddTables` with `defaultItems` for that.")]
    public McpToolResponse AddTableRow(
        [Description("Name of the table")] string name,
        [Description("JSON array of cell values for the new row ordered by column (A, B, C...), e.g. '[\"val1\", \"val2\"]'")] string values)
    {
        return Invoke("AddTableRow", () =>
        {
            string[] parsedValues;
            try
            {
                parsedValues = JsonSerializer.Deserialize<string[]>(values) ?? [];
            }
            catch (JsonException ex)
            {
                return McpToolResponse.Fail($"Invalid values JSON: {ex.Message}");
            }

            var input = new AddTableRowInput { Name = name, Values = parsedValues };
            var response = _neuroBotIntegration.AddTableRow(input).Result;
            if (response.ResultCode != ResultCode.Success)
            {
                return McpToolResponse.Fail(response.Error ?? "Failed to add table row.");
            }

            return McpToolResponse.Ok(null);
        }, parameters: $"name={name}");
    }

    #region Batch DTO helpers

    /// <summary>
    /// Shared deserializer options accepting the flat <see cref="TableDefinition"/>
    /// shape.
    ///
    /// Kept here so AddTables / UpdateTables use identical parsing rules.
    /// </summary>
    private static readonly JsonSerializerOptions TableJsonOptions = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// Parses a JSON array of <see cref="TableDefinition"/> from a tool argument string.
    /// On parse error returns <c>false</c> and writes a user-readable message to <paramref name="error"/>.
    ///
    /// Honours the optional 2-D matrix shortcut on <c>defaultItems</c>: the matrix is flattened
    /// into the string <c>DefaultItems</c> with the element's separators, else those of the table that
    /// <paramref name="findTable"/> gives for its name.
    /// </summary>
    private static bool TryParseTableDefinitions(string raw, out List<TableDefinition>? defs, out string? error, Func<string?, TableDefinition?>? findTable = null)
    {
        defs = null;
        error = null;
        try
        {
            // Reuse a JsonDocument so the per-element matrix shortcut can be applied:
            // when an element's defaultItems is a JSON array we translate it here, then strip
            // it from the element text before passing the string to the deserializer
            // (which would otherwise choke on the JSON-array shape).
            using var doc = JsonDocument.Parse(raw);
            if (doc.RootElement.ValueKind != JsonValueKind.Array)
            {
                error = "Expected a JSON array of TableDefinition objects.";
                return false;
            }

            var list = new List<TableDefinition>();
            foreach (var element in doc.RootElement.EnumerateArray())
            {
                // Inspect the defaultItems property without consuming the element.
                string? matrixFlattened = null;
                if (element.ValueKind == JsonValueKind.Object &&
                    TryGetPropertyIgnoreCase(element, "defaultItems", out var diElement))
                {
                    if (diElement.ValueKind == JsonValueKind.Array)
                    {
                        var table = findTable?.Invoke(TryGetPropertyIgnoreCase(element, "name", out var n) && n.ValueKind == JsonValueKind.String ? n.GetString() : null);
                        var sep = TryGetPropertyIgnoreCase(element, "colSeparator", out var cs) && cs.ValueKind == JsonValueKind.String
                            ? (cs.GetString() ?? ";")
                            : table?.ColSeparator ?? ";";
                        var rowSep = TryGetPropertyIgnoreCase(element, "rowSeparator", out var rs) && rs.ValueKind == JsonValueKind.String
                            ? (rs.GetString() ?? "\n")
                            : table?.RowSeparator ?? "\n";
                        matrixFlattened = FlattenMatrix(diElement, sep, rowSep);
                    }
                    else if (diElement.ValueKind == JsonValueKind.String)
                    {
                        matrixFlattened = diElement.GetString();
                    }
                }

                // Strip defaultItems before the deserializer sees it (DefaultItems is a string).
                using var stripped = JsonDocument.Parse(StripDefaultItems(element));
                var elementText = stripped.RootElement.GetRawText();
                var def = JsonSerializer.Deserialize<TableDefinition>(elementText, TableJsonOptions);
                if (def is null) continue;

                if (matrixFlattened is not null)
                    def.DefaultItems = matrixFlattened;

                list.Add(def);
            }

            defs = list;
            return true;
        }
        catch (JsonException ex)
        {
            error = $"Invalid JSON: {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Flattens a 2-D JSON matrix into a string. Columns within a row are joined with
    /// <paramref name="colSeparator"/>; rows are joined with <paramref name="rowSeparator"/>.
    /// </summary>
    private static string FlattenMatrix(JsonElement matrix, string colSeparator, string rowSeparator)
    {
        var sb = new StringBuilder();
        var firstRow = true;
        foreach (var row in matrix.EnumerateArray())
        {
            if (!firstRow) sb.Append(rowSeparator);
            firstRow = false;

            if (row.ValueKind == JsonValueKind.Array)
            {
                var firstCell = true;
                foreach (var cell in row.EnumerateArray())
                {
                    if (!firstCell) sb.Append(colSeparator);
                    firstCell = false;
                    sb.Append(cell.ValueKind == JsonValueKind.String ? cell.GetString() : cell.ToString());
                }
            }
            else if (row.ValueKind == JsonValueKind.String)
            {
                sb.Append(row.GetString());
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Looks up a property on a JSON object by name, ignoring case.
    /// </summary>
    private static bool TryGetPropertyIgnoreCase(JsonElement obj, string name, out JsonElement value)
    {
        foreach (var prop in obj.EnumerateObject())
        {
            if (string.Equals(prop.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                value = prop.Value;
                return true;
            }
        }
        value = default;
        return false;
    }

    /// <summary>
    /// Rebuilds a JSON object string with the <c>defaultItems</c> property removed.
    /// Other properties (including unknown ones) are preserved verbatim.
    /// </summary>
    private static string StripDefaultItems(JsonElement obj)
    {
        using var stream = new System.IO.MemoryStream();
        using (var writer = new Utf8JsonWriter(stream))
        {
            writer.WriteStartObject();
            foreach (var prop in obj.EnumerateObject())
            {
                if (string.Equals(prop.Name, "defaultItems", StringComparison.OrdinalIgnoreCase))
                    continue;
                prop.WriteTo(writer);
            }
            writer.WriteEndObject();
        }
        return System.Text.Encoding.UTF8.GetString(stream.ToArray());
    }

    /// <summary>
    /// Parses a JSON array of table names from a tool argument string.
    /// Used by batch Remove* tools where every other argument semantic is a flat name.
    /// </summary>
    private static bool TryParseNames(string raw, out List<string>? names, out string? error)
    {
        names = null;
        error = null;
        try
        {
            names = JsonSerializer.Deserialize<List<string>>(raw, TableJsonOptions) ?? [];
            return true;
        }
        catch (JsonException ex)
        {
            error = $"Invalid names JSON: {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Best-effort count for telemetry. Returns 0 when the raw string isn't a JSON array — the actual
    /// parse step in the same tool reports the structured error to the caller.
    /// </summary>
    private static int CountOrZero(string raw)
    {
        try
        {
            using var doc = JsonDocument.Parse(raw);
            return doc.RootElement.ValueKind == JsonValueKind.Array
                ? doc.RootElement.GetArrayLength()
                : 0;
        }
        catch
        {
            return 0;
        }
    }

    #endregion

    #region Invocation helper

    /// <summary>
    /// Wraps a tool action with standardized entry/exit logging + exception capture. Each tool gets a uniform
    /// <c>[McpTool] {ToolName} invoked with: …</c> / <c>completed in {ms}ms, response body size: {n} chars</c>
    /// (or <c>returned failure …</c>) trail, and unhandled exceptions are caught + converted into a
    /// <see cref="McpToolResponse.Fail"/> response.
    /// </summary>
    private McpToolResponse Invoke(string toolName, Func<McpToolResponse> action, string? parameters = null)
    {
        _logger.LogInformation("[McpTool] {ToolName} invoked{Params}", toolName, parameters != null ? " with: " + parameters : "");
        var stopwatch = Stopwatch.StartNew();
        try
        {
            var response = action();
            stopwatch.Stop();

            var bodySize = response.Body?.ToString()?.Length ?? 0;
            if (response.Success)
            {
                _logger.LogInformation("[McpTool] {ToolName} completed in {ElapsedMs}ms, response body size: {BodySize} chars", toolName, stopwatch.ElapsedMilliseconds, bodySize);
            }
            else
            {
                _logger.LogWarning("[McpTool] {ToolName} returned failure in {ElapsedMs}ms: {Error}", toolName, stopwatch.ElapsedMilliseconds, response.Error);
            }

            return response;
        }
        catch (Exception ex)
        {
            stopwatch.Stop();
            _logger.LogError(ex, "[McpTool] {ToolName} FAILED after {ElapsedMs}ms", toolName, stopwatch.ElapsedMilliseconds);
            return McpToolResponse.Fail(ex.Message);
        }
    }

    #endregion
}
