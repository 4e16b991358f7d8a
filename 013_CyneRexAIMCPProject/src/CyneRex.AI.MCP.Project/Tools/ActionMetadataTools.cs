using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using CyneRex.AI.MCP.Project.Abstractions.DTOs;
using CyneRex.AI.MCP.Project.Abstractions.Enums;
using CyneRex.AI.MCP.Project.Abstractions.Interfaces;
using CyneRex.AI.MCP.Project.DTOs;
using CyneRex.AI.MCP.Project.Projection;
using CyneRex.AI.MCP.Project.Services.Interfaces;
using CyneRex.AI.MCP.Project.Validation;
using CyneRex.TemplateManipulator.Schema;
using CyneRex.TemplateManipulator.Schema.Validation;
using CyneRex.TemplateManipulator.V4;
using LogLevel = CyneRex.AI.MCP.Project.Abstractions.Enums.LogLevel;

namespace CyneRex.AI.MCP.Project.Tools;

/// <summary>
/// Represents a class that provides functionality for working with actions and links.
/// </summary>
public class ActionMetadataTools
{
  private readonly INeuroBotIntegration _neuroBotIntegration;
  private readonly IActionMetadataService _metadataServices;
  private readonly ILogger<ActionMetadataTools> _logger;

  /// <summary>
  /// Cached V4 <see cref="CatalogTarget"/> flavor, resolved once per process from ZenvalorPoster's live
  /// <c>GetProductVersion</c> + <c>GetProjectInfo</c>.
  /// </summary>
  private CatalogTarget? _catalogTarget;

  /// <summary>
  /// Initializes a new instance of the <see cref="ActionMetadataTools"/> class.
  /// </summary>
  /// <param name="neuroBotIntegration">Integration interface for interacting with the NeuroBot project.</param>
  /// <param name="metadataServices">Service for action metadata and cube behavior configuration.</param>
  /// <param name="logger">Logger for tool invocations.</param>
  public ActionMetadataTools(INeuroBotIntegration neuroBotIntegration, IActionMetadataService metadataServices, ILogger<ActionMetadataTools> logger)
  {
    _neuroBotIntegration = neuroBotIntegration;
    _metadataServices = metadataServices;
    _logger = logger;
  }

  /// <summary>
  /// Returns the actions catalog.
  /// </summary>
  /// <returns></returns>
  [McpServerTool(Name = nameof(GetActionsCatalog)), Description("Returns the FULL catalog of available action TYPES (variants the engine can create), grouped by category. This is a static reference dump — it does NOT describe the actions placed in the current project; for that use GetProjectStructure (inventory) and GetActionDetails (parameters of one cube). The response is large; prefer FindActions(query, category) for targeted discovery and only call this when you genuinely need the full catalog.")]
  public McpToolResponse GetActionsCatalog()
  {
    // The catalog is loaded for the flavour resolved from the live product. A failed resolution
    // throws inside the body and is returned as a failed response by Invoke.
    return Invoke(nameof(GetActionsCatalog), () =>
    {
      var result = _metadataServices.LoadMetadata(ResolveCatalogTarget());
      return McpToolResponse.Ok(result);
    });
  }

  /// <summary>
  /// Search the action catalog by free-text query and/or category filter.
  /// </summary>
  [McpServerTool(Name = nameof(FindActions)), Description("Search the action catalog by free-text query and/or category filter. Use this BEFORE AddAction to discover actions efficiently — the response is much smaller than GetActionsCatalog. Each result is a single variant with its category, creationTag, optionTag, description and parameter names. Follow up with GetActionSchema to fetch full parameter details before calling AddAction. If the response sets truncated=true and totalMatches is high (e.g. >15), narrow the search by passing a more specific query and/or a category filter rather than raising maxResults.")]
  public McpToolResponse FindActions(
    [Description("Free-text query — matches against creationTag, optionTag, descriptions, and parameter names (case-insensitive; any term may match — variants matching more terms, and matching in higher-weight fields, rank higher). Empty for no text filter.")] string? query = null,
    [Description("Category tag (e.g. 'WebBrowser', 'Logic'). Empty for all categories.")] string? category = null,
    [Description("Maximum number of variants to return. Default 10. Keep small; if you need broader exploration, narrow the query/category instead of raising this.")] int maxResults = 10)
  {
    return Invoke(nameof(FindActions), () =>
      {
        var catalog = _metadataServices.LoadMetadata(ResolveCatalogTarget());
        var search = CatalogSearch.Find(catalog, query, category, maxResults);

        // The TYPE description is the same for every variant of a type — repeating it per hit would
        // duplicate it across up to maxResults rows, so it's emitted once per type (first hit that
        // carries it). Hits stay in relevance ranking; only the type description is deduped.
        var hasQuery = !string.IsNullOrWhiteSpace(query);
        // One set is shared by every call of the Select lambda below. The ToArray inside the
        // anonymous object walks the hits exactly once, in relevance order, so Add returns true
        // only for the first hit of each creationTag. If the query were enumerated a second time,
        // every tag would already be in the set and every actionTypeDescription would come back
        // null. With ordinal comparison, tags that differ only in case count as separate types.
        var seenTypeDesc = new HashSet<string>(StringComparer.Ordinal);
        var response = new
        {
          totalMatches = search.TotalMatches,
          truncated = search.Truncated,
          hits = search.Hits.Select(h =>
          {
            // Only the first hit of a type carries its description. Later hits of the same
            // creationTag get null, so a client must look back to an earlier row to find it.
            var typeDesc = seenTypeDesc.Add(h.CreationTag) ? h.ActionTypeDescription : null;
            // Parameter names are previewed only in a targeted (query) search.
            var previewParams = hasQuery ? h.Parameters.Take(5).ToArray() : null;
            return new
            {
              category = h.Category,
              creationTag = h.CreationTag,
              optionTag = h.OptionTag,
              description = h.Description,
              actionTypeDescription = typeDesc,
              parameters = previewParams,
              parameterCount = h.Parameters.Count,
            };
          }).ToArray(),
        };
        return McpToolResponse.Ok(response);
      },
      $"query={query}, category={category}, maxResults={maxResults}");
  }

  /// <summary>
  /// Fetch the full schema for one action variant.
  /// </summary>
  [McpServerTool(Name = nameof(GetActionSchema)), Description("Get the full schema (parameters and result variables) for a single action variant identified by its creationTag and optionTag. Use this after FindActions to learn the exact parameter names, kinds, required-flags, possibleValues, and RequiredWhen rules before calling AddAction.")]
  public McpToolResponse GetActionSchema(
    [Description("Creation tag of the action, e.g. 'action|WebBrowser|CMD_NAVIGATE'.")] string creationTag,
    [Description("Option tag (variant) within that action, e.g. 'CMD_NAVIGATE'.")] string optionTag)
  {
    return Invoke(nameof(GetActionSchema), () =>
    {
      var catalog = _metadataServices.LoadMetadata(ResolveCatalogTarget());

      // Tags are compared with ==, which is ordinal and case-sensitive. If a category has the type
      // but not the variant, the search continues, so a later category holding the same
      // creationTag can still match.
      foreach (var category in catalog.Categories)
      {
        var type = category.Actions.FirstOrDefault(a => a.CreationTag == creationTag);
        if (type is null) continue;

        var variant = type.Variants.FirstOrDefault(v => v.OptionTag == optionTag);
        if (variant is null) continue;

        // Materialise plain binding shapes. A variant opts in through AcceptedBindings; each accepted
        // plain binding is emitted with exactly its own fields and nested arrays.
        var acceptedBindings = variant.AcceptedBindings ?? new List<string>(capacity: 0);
        var bindingsArray = (category.Bindings ?? new List<BindingDto>(capacity: 0))
          .Where(b => acceptedBindings.Contains(b.Name))
          .Select(b => new
          {
            name = b.Name,
            discriminatorValue = b.DiscriminatorValue,
            description = b.Description,
            fields = (b.Fields ?? new List<BindingFieldDto>(capacity: 0)).Select(f => new
            {
              name = f.Name,
              kind = f.Kind,
              description = f.Description,
              required = f.Required,
              possibleValues = f.PossibleValues,
              example = f.Example,
            }).ToArray(),
            nestedArrays = (b.NestedArrays ?? new List<BindingNestedArrayDto>(capacity: 0)).Select(n => new
            {
              name = n.Name,
              description = n.Description,
              minOneRequired = n.MinOneRequired,
              elementFields = (n.ElementFields ?? new List<BindingFieldDto>(capacity: 0)).Select(f => new
              {
                name = f.Name,
                kind = f.Kind,
                description = f.Description,
                required = f.Required,
                possibleValues = f.PossibleValues,
                example = f.Example,
              }).ToArray(),
            }).ToArray(),
          }).ToArray();

        // acceptedBindings and bindings are sent as null instead of empty arrays when nothing
        // applies, matching the null-bindingDiscriminator rule noted below.
        var schema = new
        {
          category = category.Tag,
          creationTag = type.CreationTag,
          optionTag = variant.OptionTag,
          description = variant.Description,
          actionTypeDescription = type.Description,
          schemaVersion = variant.SchemaVersion,
          parameters = variant.Parameters.Select(p => new
          {
            name = p.Name,
            kind = p.Kind,
            description = p.Description,
            required = p.Required,
            requiredWhen = p.RequiredWhen is null ? null : new
            {
              parameterName = p.RequiredWhen.ParameterName,
              valuesThatRequire = p.RequiredWhen.ValuesThatRequire,
            },
            possibleValues = p.PossibleValues,
            example = p.Example,
            format = p.Format,
            defaultValue = p.DefaultValue,
          }).ToArray(),
          results = variant.Results.Select(r => new { name = r.Name, description = r.Description }).ToArray(),
          // Binding-discriminator contract (profile / finder pick-one). A null bindingDiscriminator
          // means the cube declares no bindings, and no `finder` block should be sent for it.
          bindingDiscriminator = category.BindingDiscriminator,
          acceptedBindings = acceptedBindings.Count == 0 ? null : acceptedBindings,
          bindings = bindingsArray.Length == 0 ? null : bindingsArray,
        };

        return McpToolResponse.Ok(schema);
      }

      // This is reached only when no category holds both the creationTag and the optionTag.
      return McpToolResponse.Fail(
        $"Action variant not found: creationTag='{creationTag}', optionTag='{optionTag}'. " +
        $"Use FindActions to discover available variants.");
    }, $"creationTag={creationTag}, optionTag={optionTag}");
  }

  /// <summary>
  /// Adds an action to the project.
  /// </summary>
  /// <param name="creationTag">Creation Tag of an action.</param>
  /// <param name="optionTag">Optional. Option Tag of an action. Derived from creationTag's third segment when omitted.</param>
  /// <param name="parameters">JSON string containing the action parameters. Null if no parameters.</param>
  /// <param name="results">JSON string containing the action results. Null if not needed.</param>
  /// <param name="finder">Optional: Element-finder JSON string for HTML/Calabash actions. Top-level keys `FinderType` (selects the finder kind — DomFinder | XPathFinder | IntelliSearch | RawCoordinatesFinder | ElementFinderCalabash; required) and other top-level scalar fields are the finder's own properties (`XPath`, `Tag`, `CssSelector`, …). Arrays are nested elements (e.g. `SearchCondition` array). Validated pre-flight.</param>
  /// <returns>JSON string with the action ID and group ID, or error message.</returns>
  [McpServerTool(Name = nameof(AddAction)), Description("Adds an action to the project. Call FindActions / GetActionSchema first to learn valid creationTags and parameter names.")]
  public McpToolResponse AddAction(
    [Description("Creation Tag of an action, e.g. 'action|VariableOperations|SetValue'. Use the value returned by FindActions / GetActionSchema verbatim.")] string creationTag,
    [Description("Optional. Option Tag of an action. When omitted, derived from the third segment of creationTag (the typical case when creationTag is the value returned by FindActions / GetActionSchema).")] string? optionTag = null,
    [Description("JSON with parameter values, e.g. '{\"Url\":\"https://example.com\"}'. Null if no parameters. If there are possible values then you can pass only one of those values for that specific parameter")] string? parameters = null,
    [Description("JSON mapping result types to variable names, e.g. '{\"OutputVariable\":\"myVar\"}'. Null if not needed. Use ONLY for output-variable results (OutputVariable / OutputVariable2 / OutputList / OutputTable). Do NOT set OnSuccess / OnError here — branch links are set via SetActionLinks, which writes the required 'groupId|actionId' target format.")] string? results = null,
    [Description("Optional. Element-finder JSON for HTML/Calabash actions. Required key `FinderType` selects the finder kind (DomFinder | XPathFinder | IntelliSearch | RawCoordinatesFinder | ElementFinderCalabash); other top-level keys are the finder's scalar fields, arrays are nested elements. Examples: DomFinder — '{\"FinderType\":\"DomFinder\",\"Tag\":\"div\",\"SearchCondition\":[{\"AttrName\":\"id\",\"AttrValue\":\"main\",\"SearchKind\":\"text\"}]}'. XPathFinder — '{\"FinderType\":\"XPathFinder\",\"XPath\":\"//div[@id=\\\"main\\\"]\"}'. Do NOT put FinderType in `parameters`; everything finder-related lives here. Use GetActionSchema to see which FinderType values the variant accepts and the field shape of each.")] string? finder = null)
  {
    return Invoke(nameof(AddAction), () =>
    {
      Dictionary<string, string?>? parametersDict = null;
      // Null, empty and the exact text "{}" all mean "no parameters" and leave the dictionary
      // null. "{ }" with a space goes through the deserializer and yields an empty dictionary
      // instead. Values must be JSON strings or null: numbers, booleans or nested objects make
      // System.Text.Json throw JsonException, which is returned as an invalid-JSON failure. The
      // literal "null" deserializes to a null dictionary.
      if (!string.IsNullOrEmpty(parameters) && parameters != "{}")
      {
        try
        {
          parametersDict = JsonSerializer.Deserialize<Dictionary<string, string?>>(parameters);
        }
        catch (JsonException ex)
        {
          return McpToolResponse.Fail($"Invalid parameters JSON: {ex.Message}");
        }
      }

      Dictionary<string, string?>? resultsDict = null;
      // Same rules as parameters: null, empty or exactly "{}" leave resultsDict null, and
      // non-string values are rejected as invalid JSON.
      if (!string.IsNullOrEmpty(results) && results != "{}")
      {
        try
        {
          resultsDict = JsonSerializer.Deserialize<Dictionary<string, string?>>(results);
        }
        catch (JsonException ex)
        {
          return McpToolResponse.Fail($"Invalid results JSON: {ex.Message}");
        }
      }

      // The option tag must be filled before preflight, because the catalog lookup is keyed on the
      // creationTag/optionTag pair. The same derived value is then sent to the integration.
      optionTag = DeriveOptionTagIfMissing(creationTag, optionTag);

      // Preflight runs before the integration call, so rejected input never reaches ProjectMaker.
      // bindings is non-null only when a finder was supplied and passed validation.
      var (preflight, bindings) = PreflightValidate(creationTag, optionTag, parametersDict, resultsDict, finder);
      if (preflight is not null) return preflight;

      // .Result blocks until the integration finishes. An exception from the call reaches Invoke's
      // catch and becomes a failed response.
      var result = _neuroBotIntegration.AddAction(new AddActionInput
      {
        CreationTag = creationTag,
        OptionTag = optionTag,
        Parameters = parametersDict,
        Results = resultsDict,
        Bindings = bindings,
      }).Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok(new
        {
          actionId = result.ActionId,
          groupId = result.GroupId,
        });
      }

      // Validation errors are projected only when the integration actually lists them. A
      // ValidationFailed code with an empty list falls through to the generic failure below.
      if (result.ResultCode == ResultCode.ValidationFailed && result.ValidationErrors is { Count: > 0 })
      {
        return McpToolResponse.Fail(
          result.Error ?? "Parameter validation failed.",
          new { validationErrors = ProjectValidationErrors(result.ValidationErrors) });
      }

      return McpToolResponse.Fail(result.Error ?? "Failed to add action.");
    }, $"creationTag={creationTag}, optionTag={optionTag}");
  }

  /// <summary>
  /// Updates an action in the project. Overwrites scalar parameters and the whole root binding
  /// (each added plain binding is replaced wholesale).
  /// </summary>
  /// <param name="actionId">ID of the action to update.</param>
  /// <param name="groupId">ID of the group where the action is located.</param>
  /// <param name="creationTag">Creation Tag of an action.</param>
  /// <param name="optionTag">Optional. Option Tag of an action. Derived from creationTag's third segment when omitted.</param>
  /// <param name="parameters">JSON string containing the action parameters.</param>
  /// <param name="results">JSON string containing the action results.</param>
  /// <param name="finder">Optional: Element-finder JSON string for HTML/Calabash actions. Same shape as <c>AddAction.finder</c>. Validated pre-flight, then applied to the cube's element-finder.</param>
  /// <returns>JSON string with success or error message.</returns>
  [McpServerTool(Name = nameof(UpdateAction)), Description("Updates an action in the project.")]
  public McpToolResponse UpdateAction(
    [Description("ID of an action to update")] string actionId,
    [Description("ID of a group where the action is located.")] string groupId,
    [Description("Creation Tag of an action, e.g. 'action|VariableOperations|SetValue'. Use the value returned by FindActions / GetActionSchema verbatim.")] string creationTag,
    [Description("Optional. Option Tag of an action. When omitted, derived from the third segment of creationTag.")] string? optionTag = null,
    [Description("JSON with parameter values, e.g. '{\"Url\":\"https://example.com\"}'. Null if no parameters. If there are possible values then you can pass only one of those values for that specific parameter")] string? parameters = null,
    [Description("JSON mapping result types to variable names, e.g. '{\"OutputVariable\":\"myVar\"}'. Null if not needed. Use ONLY for output-variable results (OutputVariable / OutputVariable2 / OutputList / OutputTable). Do NOT set OnSuccess / OnError here — branch links are set via SetActionLinks, which writes the required 'groupId|actionId' target format.")] string? results = null,
    [Description("Optional. Element-finder JSON (same shape as in AddAction). Required key `FinderType`; other keys are the finder's scalar fields, arrays are nested elements. Validated pre-flight, then applied to the cube's element-finder.")] string? finder = null)
  {
    return Invoke(nameof(UpdateAction), () =>
    {
      Dictionary<string, string?>? parametersDict = null;
      if (!string.IsNullOrEmpty(parameters) && parameters != "{}")
      {
        try
        {
          parametersDict = JsonSerializer.Deserialize<Dictionary<string, string?>>(parameters);
        }
        catch (JsonException ex)
        {
          return McpToolResponse.Fail($"Invalid parameters JSON: {ex.Message}");
        }
      }

      Dictionary<string, string?>? resultsDict = null;
      if (!string.IsNullOrEmpty(results) && results != "{}")
      {
        try
        {
          resultsDict = JsonSerializer.Deserialize<Dictionary<string, string?>>(results);
        }
        catch (JsonException ex)
        {
          return McpToolResponse.Fail($"Invalid results JSON: {ex.Message}");
        }
      }

      // Derived before preflight for the same reason as in AddAction. The parse-derive-validate
      // order must stay the same in both tools.
      optionTag = DeriveOptionTagIfMissing(creationTag, optionTag);

      // UpdateAction runs the same preflight as AddAction, so an update whose
      // creationTag/optionTag differs from the cube's current one is validated against the new
      // variant.
      var (preflight, bindings) = PreflightValidate(creationTag, optionTag, parametersDict, resultsDict, finder);
      if (preflight is not null) return preflight;

      var result = _neuroBotIntegration.UpdateAction(new UpdateActionInput
      {
        ActionId = actionId,
        GroupId = groupId,
        CreationTag = creationTag,
        OptionTag = optionTag,
        Parameters = parametersDict,
        Results = resultsDict,
        Bindings = bindings,
      }).Result;

      if (result.ResultCode == ResultCode.Success)
      {
        // A successful update returns no body. Callers that need the current state must read it
        // back with GetActionDetails.
        return McpToolResponse.Ok();
      }

      if (result.ResultCode == ResultCode.ValidationFailed && result.ValidationErrors is { Count: > 0 })
      {
        return McpToolResponse.Fail(
          result.Error ?? "Parameter validation failed.",
          new { validationErrors = ProjectValidationErrors(result.ValidationErrors) });
      }

      return McpToolResponse.Fail(result.Error ?? "Failed to update action.");
    }, $"actionId={actionId}, groupId={groupId}, creationTag={creationTag}, optionTag={optionTag}");
  }

  /// <summary>
  /// Move a batch of cubes into an existing target group or a freshly created one, then park the
  /// editor cursor on the last moved cube so that the next AddAction lands AFTER it (inside the target).
  /// </summary>
  [McpServerTool(Name = nameof(MoveActionsToGroup)), Description("Moves one or more actions into either an existing group OR a freshly created group, and PARKS THE EDITOR CURSOR on the last moved cube so that the next AddAction lands AFTER it (i.e. inside the target group). Semantics: ONE call resolves AT MOST ONE target group and puts every action from the `actions` array into it. Two common workflows: (1) **Batch wrap** — collect N existing cubes into one new group in a single call: pass the whole N-item array with `targetGroupId=null`. (2) **Grow-and-isolate** — add a chunk of cubes via AddAction, then move that whole chunk (or just its last cube) into a new group with `targetGroupId=null`; because the cursor follows the last moved cube into the new group, subsequent AddAction calls keep landing in that new group, growing it chunk by chunk. Use this for things like splitting a long flat sequence into chunks of N cubes per group, or wrapping a loop body. Actions retain their IDs but report the target GroupId after the move. Empty source groups are removed by the engine automatically. Groups have no display name — they're identified by Id only.")]
  public McpToolResponse MoveActionsToGroup(
    [Description("JSON array of {groupId, actionId} pairs identifying actions to move. Order matters — that is the order they will appear in the target group. To wrap N existing cubes into one new group in a single shot, pass all N items with `targetGroupId=null`. Example: `[{\"groupId\":\"src-id\",\"actionId\":\"a1\"},{\"groupId\":\"src-id\",\"actionId\":\"a2\"}, ...]`. To switch the cursor context for the grow-and-isolate workflow you can pass a single anchor cube and continue with AddAction afterwards.")] string actions,
    [Description("Existing target group ID. Leave empty / null to create a NEW group and put ALL actions from the `actions` array there. The new group's Id is returned in the response.")] string? targetGroupId = null,
    [Description("Within the target group, insert the moved actions immediately AFTER this action ID. Empty / null = append to the end (or place at the start of a freshly created group). The anchor must already exist in the target group BEFORE the move.")] string? afterActionId = null)
  {
    const string toolName = nameof(MoveActionsToGroup);
    Func<McpToolResponse> action = () =>
    {
      List<ActionRef> refs;
      try
      {
        // Web defaults make property matching case-insensitive with camel case, so
        // {"groupId":…,"actionId":…} binds to ActionRef. A null argument or the JSON literal null
        // both become an empty list, which is still passed on to the integration.
        refs = JsonSerializer.Deserialize<List<ActionRef>>(actions ?? "[]", new JsonSerializerOptions(JsonSerializerDefaults.Web))
          ?? new List<ActionRef>();
      }
      catch (JsonException ex)
      {
        return McpToolResponse.Fail($"Invalid actions JSON: {ex.Message}");
      }

      var result = _neuroBotIntegration.MoveActionsToGroup(new MoveActionsToGroupInput
      {
        Actions = refs,
        TargetGroupId = targetGroupId,
        AfterActionId = afterActionId,
      }).Result;

      if (result.ResultCode != ResultCode.Success)
        return McpToolResponse.Fail(result.Error ?? "Failed to move actions to group.");

      return McpToolResponse.Ok(new
      {
        targetGroupId = result.TargetGroupId,
        movedActions = result.MovedActions,
      });
    };
    // The count is computed here, before the body runs, purely for the log line. It parses the
    // JSON a second time, on its own.
    return Invoke(toolName, action, $"count={CountOrZero(actions)}, target={targetGroupId ?? "<new>"}");
  }

  /// <summary>
  /// Used only for log text. Anything that is not a JSON array, including invalid JSON or an
  /// object, counts as 0 rather than failing the tool. Null is treated as "[]".
  /// </summary>
  private static int CountOrZero(string raw)
  {
    try
    {
      using var doc = System.Text.Json.JsonDocument.Parse(raw ?? "[]");
      return doc.RootElement.ValueKind == System.Text.Json.JsonValueKind.Array
        ? doc.RootElement.GetArrayLength()
        : 0;
    }
    catch { return 0; }
  }

  /// <summary>
  /// Removes an action from the project.
  /// </summary>
  /// <param name="actionId">ID of the action to remove.</param>
  /// <param name="groupId">ID of the group containing the action.</param>
  /// <returns>JSON string with success or error message.</returns>
  [McpServerTool(Name = nameof(RemoveAction)), Description("Removes an action from the project.")]
  public McpToolResponse RemoveAction(
    [Description("ID of the action to remove")] string actionId,
    [Description("ID of the group where the action is located")] string groupId)
  {
    return Invoke(nameof(RemoveAction), () =>
    {
      var result = _neuroBotIntegration.RemoveAction(new RemoveActionInput
      {
        ActionId = actionId,
        GroupId = groupId,
      }).Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok();
      }

      return McpToolResponse.Fail(result.Error ?? "Failed to remove action.");
    }, $"actionId={actionId}, groupId={groupId}");
  }

  /// <summary>
  /// Gets the current cursor position.
  /// </summary>
  /// <returns>JSON string with the cursor's action ID and group ID, or error message.</returns>
  [McpServerTool(Name = nameof(GetCursor)), Description("Gets the current cursor position in the project diagram.")]
  public McpToolResponse GetCursor()
  {
    return Invoke(nameof(GetCursor), () =>
    {
      var result = _neuroBotIntegration.GetCursor().Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok(new
        {
          actionId = result.ActionId,
          groupId = result.GroupId,
        });
      }

      return McpToolResponse.Fail(result.Error ?? "Cursor not found.");
    });
  }

  /// <summary>
  /// Sets the cursor position.
  /// </summary>
  /// <param name="actionId">ID of the action to set the cursor to.</param>
  /// <param name="groupId">ID of the group containing the action.</param>
  /// <returns>JSON string with success or error message.</returns>
  [McpServerTool(Name = nameof(SetCursor)), Description("Sets the cursor to a specific action in the project diagram.")]
  public McpToolResponse SetCursor(
    [Description("ID of the action to set the cursor to")] string actionId,
    [Description("ID of the group where the action is located")] string? groupId = null)
  {
    return Invoke(nameof(SetCursor), () =>
    {
      var result = _neuroBotIntegration.SetCursor(new SetCursorInput
      {
        ActionId = actionId,
        GroupId = groupId,
      }).Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok();
      }

      return McpToolResponse.Fail(result.Error ?? "Failed to set cursor.");
    }, $"actionId={actionId}, groupId={groupId}");
  }

  /// <summary>
  /// Executes a single action at the cursor position.
  /// </summary>
  /// <param name="actionId">ID of the action to execute.</param>
  /// <param name="groupId">ID of the group containing the action.</param>
  /// <returns>JSON string with execution status and next action IDs, or error message.</returns>
  [McpServerTool(Name = nameof(ExecuteAction)), Description("Executes a single action in the project at the current cursor position.")]
  public McpToolResponse ExecuteAction(
    [Description("ID of the action to execute")] string actionId,
    [Description("ID of the group where the action is located")] string groupId)
  {
    return Invoke(nameof(ExecuteAction), () =>
    {
      var result = _neuroBotIntegration.ExecuteAction(new ExecuteActionInput
      {
        ActionId = actionId,
        GroupId = groupId,
      }).Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok(new
        {
          executeStatus = result.ExecuteStatus.ToString(),
          successActionId = result.SuccessActionId,
          failActionId = result.FailActionId,
        });
      }

      return McpToolResponse.Fail(result.Error ?? "Failed to execute action.");
    }, $"actionId={actionId}, groupId={groupId}");
  }

  /// <summary>
  /// Gets the execution status of an action.
  /// </summary>
  /// <param name="actionId">ID of the action to get the status of.</param>
  /// <param name="groupId">ID of the group containing the action. Leave empty to use the cursor's group.</param>
  /// <returns>JSON string with execution status and next action IDs, or error message.</returns>
  [McpServerTool(Name = nameof(GetExecuteActionStatus)), Description("Gets the execution status of an action.")]
  public McpToolResponse GetExecuteActionStatus(
    [Description("ID of the action to get the status of")] string actionId,
    [Description("ID of the group where the action is located")] string? groupId = null)
  {
    return Invoke(nameof(GetExecuteActionStatus), () =>
    {
      var result = _neuroBotIntegration.GetExecuteActionStatus(new ExecuteActionStatusInput
      {
        ActionId = actionId,
        GroupId = groupId,
      }).Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok(new
        {
          executeStatus = result.ExecuteStatus.ToString(),
          successActionId = result.SuccessActionId,
          failActionId = result.FailActionId,
        });
      }

      return McpToolResponse.Fail(result.Error ?? "Failed to get action status.");
    }, $"actionId={actionId}, groupId={groupId}");
  }

  /// <summary>
  /// Gets execution logs from the project.
  /// </summary>
  /// <param name="logLevel">Log level flags: Info=1, Warning=2, Error=4. Combine with addition (e.g. 7 for all).</param>
  /// <param name="skipCount">Number of log entries to skip.</param>
  /// <param name="maxCount">Maximum number of log entries to return.</param>
  /// <returns>JSON string with log entries array, or error message.</returns>
  [McpServerTool(Name = nameof(GetExecutionLogs)), Description("Gets execution logs from the project. LogLevel flags: Info=1, Warning=2, Error=4. Combine with addition (e.g. 7 for all).")]
  public McpToolResponse GetExecutionLogs(
    [Description("Log level flags: Info=1, Warning=2, Error=4. Combine with addition (e.g. 7 for all)")] uint logLevel = 7,
    [Description("Number of log entries to skip")] int skipCount = 0,
    [Description("Maximum number of log entries to return")] int maxCount = 50)
  {
    return Invoke(nameof(GetExecutionLogs), () =>
    {
      var result = _neuroBotIntegration.GetExecutionLogs(new GetExecutionLogsInput
      {
        LogLevel = (LogLevel)logLevel,
        SkipCount = skipCount,
        MaxCount = maxCount,
      }).Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok(new
        {
          logs = result.Logs,
        });
      }

      return McpToolResponse.Fail(result.Error ?? "Failed to get logs.");
    }, $"logLevel={logLevel}, skipCount={skipCount}, maxCount={maxCount}");
  }

  /// <summary>
  /// Gets the last error that occurred during project execution.
  /// </summary>
  /// <returns>JSON string with error details, or error message.</returns>
  [McpServerTool(Name = nameof(GetLastError)), Description("Gets the last error that occurred during project execution.")]
  public McpToolResponse GetLastError()
  {
    return Invoke(nameof(GetLastError), () =>
    {
      var result = _neuroBotIntegration.GetLastError().Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok(new
        {
          actionId = result.ActionId,
          groupId = result.GroupId,
          lastError = result.LastError,
        });
      }

      return McpToolResponse.Fail(result.Error ?? "No error found.");
    });
  }

  /// <summary>
  /// Gets information about the current project.
  /// </summary>
  /// <returns>JSON string with project information, or error message.</returns>
  [McpServerTool(Name = nameof(GetProjectInfo)), Description("Gets information about the current project, INCLUDING a freshness check of its project file on disk. 'hasUnsavedChanges' is true when the project open in ProjectMaker has edits that have NOT been written to disk yet — in that case you MUST call SaveProject before running the project in ZenvalorPoster, or it will run the stale on-disk version. 'fileHash' (lowercase hex SHA-256 of the project file bytes on disk), 'fileSizeBytes' and 'lastWriteTimeUtc' describe the SAVED file and match the token returned by SaveProject/OpenProject for the same unchanged file. The hash is computed lazily and is ONLY populated when hasUnsavedChanges is false — when there are unsaved edits (or the project was never saved) these three fields are null, because the on-disk file no longer represents the current project; save first, then re-read to get a matching hash.")]
  public McpToolResponse GetProjectInfo()
  {
    return Invoke(nameof(GetProjectInfo), () =>
    {
      var result = _neuroBotIntegration.GetProjectInfo(new GetProjectInfoInput()).Result;

      if (result.ResultCode == ResultCode.Success)
      {
        // Versions are converted with ToString, so a missing version is reported as null instead
        // of an object.
        return McpToolResponse.Ok(new
        {
          result.ProjectName,
          result.ProjectPath,
          result.ProjectId,
          zenvalorPosterVersion = result.ZenvalorPosterVersion?.ToString(),
          projectMinVersion = result.ProjectMinVersion?.ToString(),
          result.LastModified,
          result.IsZDroid,
          result.IsRealPhone,
          result.HasUnsavedChanges,
          result.FileHash,
          result.FileSizeBytes,
          result.LastWriteTimeUtc,
        });
      }

      return McpToolResponse.Fail(result.Error ?? "Failed to get project info.");
    });
  }

  /// <summary>
  /// Reads the project as a step graph without executing anything — a single bulk call.
  /// </summary>
  [McpServerTool(Name = nameof(GetProjectStructure)), Description("Reads the project graph, built from the domain model. To keep the payload small on large projects it is TIERED:\n• DEFAULT (no args) → an OVERVIEW only: 'groups' (each: groupId, label, actionCount; x/y added only when you drill in), 'startActionId'/'startGroupId', and 'summary' (groupCount/actionCount/linkCount). No per-cube nodes or links. Start here.\n• groupId set → the OVERVIEW plus 'nodes' and 'links' for THAT group only (outgoing links included, even cross-group). Use this to drill into one group.\n• full=true → the WHOLE graph at once. LAST RESORT: on a large project this is huge (tens of thousands of tokens) and usually wasteful. To understand or explain a project, DON'T dump it all — read the overview, then drill into the relevant groups with groupId (a handful of scoped reads is far cheaper than full). Reserve full=true for when you truly must see every cube and edge together.\nNode fields: actionId, groupId, type, optionTag, label (present only when set), and the flags isStart/isSwitch/disabled/onErrorPath (present only when true). Link fields: actionId (source), targetActionId, branch ('OnSuccess'/'OnError'/'Default'/'Case:N'), implicit (present only when true). Parameter VALUES are NOT included — call GetActionDetails for one cube. Then FindPath / GetActionConnections to navigate.")]
  public McpToolResponse GetProjectStructure(
    [Description("Optional. Drill into this single group — returns its nodes + outgoing links (plus the overview). Empty/null = overview only, unless full=true.")] string? groupId = null,
    [Description("Optional LAST-RESORT flag. Pass \"true\" ONLY when you must see the entire graph at once — on large projects this is very large and usually wasteful. To explain/understand a project, leave this off and drill groups with groupId instead. Ignored when groupId is set. Default false.")] string? full = null)
  {
    return Invoke(nameof(GetProjectStructure), () =>
    {
      // Scope: a groupId always drills into that group. full=false (default) returns just the overview.
      // full=true is the explicit "whole graph" opt-in.
      var hasGroup = !string.IsNullOrEmpty(groupId);
      // ParseFlag treats only "1", "true" or "yes" as set, ignoring case for the words. Whitespace
      // is not trimmed, so " true" is false, and null or empty is false.
      var fullFlag = ParseFlag(full);

      // The groupId is passed through to the integration. The code below builds the overview from
      // whatever actions come back.
      var result = _neuroBotIntegration.GetProjectStructure(new GetProjectStructureInput { GroupId = groupId }).Result;

      if (result.ResultCode != ResultCode.Success)
        return McpToolResponse.Fail(result.Error ?? "Failed to get project structure.");

      // A missing Actions or Links list is treated as empty, so the summary reports zero counts
      // instead of failing.
      var allActions = result.Actions ?? Array.Empty<ActionInfo>();
      var allLinks = result.Links ?? new List<ActionLink>();

      // Detail = x/y per group + nodes/links arrays.
      var includeDetail = hasGroup || fullFlag;

      // One overview line per group. Emit x/y only when detail is included (i.e. drilling into a
      // group) — keeps the overview lean.
      var groups = allActions
        .Where(a => a?.GroupId != null)
        .GroupBy(a => a.GroupId!)
        .Select(g => SlimGroup(g, includeDetail))
        .ToArray();

      // A dictionary is used so that 'nodes' and 'links' are absent keys, not null values, in
      // overview mode.
      var graph = new Dictionary<string, object?>
      {
        ["groups"] = groups,
        ["startActionId"] = result.StartActionId,
        ["startGroupId"] = result.StartGroupId,
        ["summary"] = new { groupCount = groups.Length, actionCount = allActions.Length, linkCount = allLinks.Count, includesDetail = includeDetail },
      };

      // Detail is included when a groupId is given or full is set. A groupId alone is enough, so
      // full has no extra effect once groupId is present.
      if (includeDetail)
      {
        // Slim the nodes: identity, optional label and only the boolean states that are set.
        // <see cref="SlimNode"/>.
        graph["nodes"] = allActions.Select(SlimNode).ToArray();
        // Links are slimmed too: only endpoints, branch and the implicit flag are kept.
        // <see cref="SlimLink"/>.
        graph["links"] = allLinks.Select(SlimLink).ToArray();
      }

      return McpToolResponse.Ok(graph);
    }, $"groupId={groupId}, full={full}");
  }

  /// <summary>
  /// Parses a loose tool-argument boolean. Anything the caller didn't explicitly set (or a 0/empty
  /// string) is false.
  /// </summary>
  private static bool ParseFlag(string? s) =>
    !string.IsNullOrWhiteSpace(s) &&
    (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("yes", StringComparison.OrdinalIgnoreCase));

  /// <summary>One overview line per group: id, label (only when set), actionCount — plus x/y when
  /// drilling in (<paramref name="includeDetail"/>).</summary>
  private static Dictionary<string, object?> SlimGroup(IGrouping<string, ActionInfo> g, bool includeDetail)
  {
    // Label and position are read from the group's first action only. GroupBy keeps the first
    // element of each group in source order.
    var sample = g.First();
    var dict = new Dictionary<string, object?>
    {
      ["groupId"] = g.Key,
      ["actionCount"] = g.Count(),
    };
    // The label is only added when non-empty, so a missing 'label' key means none is set.
    if (!string.IsNullOrEmpty(sample.GroupLabel))
      dict["label"] = sample.GroupLabel;
    if (includeDetail)
    {
      dict["x"] = sample.X;
      dict["y"] = sample.Y;
    }
    return dict;
  }

  /// <summary>
  /// Slim projection of one cube for the project-structure payload: identity + optional label, and
  /// the boolean state flags only when they are true.
  /// </summary>
  private static Dictionary<string, object?> SlimNode(ActionInfo n)
  {
    // Each of the four flags below is only written when true, so a client must read a missing key
    // as false.
    var dict = new Dictionary<string, object?>
    {
      ["actionId"] = n.ActionId,
      ["groupId"] = n.GroupId,
      ["type"] = n.Type,
      ["optionTag"] = n.OptionTag,
    };
    if (!string.IsNullOrEmpty(n.Label))
      dict["label"] = n.Label;
    if (n.IsStart)
      dict["isStart"] = true;
    if (n.IsSwitch)
      dict["isSwitch"] = true;
    if (n.Disabled)
      dict["disabled"] = true;
    if (n.OnErrorPath)
      dict["onErrorPath"] = true;
    return dict;
  }

  /// <summary>
  /// Slim projection of one outgoing link for the project-structure payload: keeps the endpoints,
  /// the branch, and the implicit flag; drops the other fields that the shared
  /// <see cref="ActionLink"/> serializer emits for every edge.
  /// </summary>
  private static Dictionary<string, object?> SlimLink(ActionLink l)
  {
    var dict = new Dictionary<string, object?>
    {
      ["actionId"] = l.ActionId,
      ["targetActionId"] = l.TargetActionId,
      ["branch"] = l.Branch,
    };
    // Only implicit links carry the key, so a missing 'implicit' means the link is explicit.
    if (l.IsImplicit)
      dict["implicit"] = true;
    return dict;
  }

  /// <summary>
  /// Shortest execution route between two cubes along outgoing links (including implicit next-in-group).
  /// </summary>
  [McpServerTool(Name = nameof(FindPath)), Description("Finds the shortest execution route between two cubes by following outgoing branches (OnSuccess/OnError/Default/Case, including the implicit next-in-group). Returns found=true with an ordered 'steps' list — each step is {actionId, groupId, branch, implicit}, where 'branch' is the branch taken from the PREVIOUS step to reach this cube (null for the source). 'length' is the number of hops. Returns found=false when no route exists. Use GetProjectStructure first to discover cube ids.")]
  public McpToolResponse FindPath(
    [Description("Source cube actionId (from GetProjectStructure).")] string fromActionId,
    [Description("Destination cube actionId (from GetProjectStructure).")] string toActionId)
  {
    return Invoke(nameof(FindPath), () =>
    {
      // No GroupId is passed, so the route search sees the whole graph, because a path may cross
      // groups.
      var result = _neuroBotIntegration.GetProjectStructure(new GetProjectStructureInput()).Result;
      if (result.ResultCode != ResultCode.Success)
        return McpToolResponse.Fail(result.Error ?? "Failed to get project structure.");

      var graph = new ProjectGraph(result);
      // Both endpoints are checked first. That way an unknown id fails with a message, while an
      // existing pair with no route returns found=false as a success.
      if (!graph.Contains(fromActionId))
        return McpToolResponse.Fail($"Source action '{fromActionId}' not found in the project graph.");
      if (!graph.Contains(toActionId))
        return McpToolResponse.Fail($"Destination action '{toActionId}' not found in the project graph.");

      var path = graph.FindPath(fromActionId, toActionId);
      return McpToolResponse.Ok(new
      {
        found = path.Found,
        fromActionId,
        toActionId,
        length = path.Found ? path.Steps.Count - 1 : 0,
        steps = path.Steps.Select(s => new { s.ActionId, s.GroupId, s.Branch, s.Implicit }).ToArray(),
      });
    }, $"from={fromActionId}, to={toActionId}");
  }

  /// <summary>
  /// Lists every link touching one cube: outgoing branches and incoming edges.
  /// </summary>
  [McpServerTool(Name = nameof(GetActionConnections)), Description("Returns every link touching a single cube: 'outgoing' branches (its OnSuccess/OnError/Default/Case, including the implicit next-in-group) and 'incoming' edges (every cube that points at it). Each edge is {branch, actionId, groupId, implicit}, where actionId is the OTHER endpoint (target for outgoing, source for incoming). 'isStart' is true when this cube is the project entry point. Use this to see how a cube is wired before rerouting links with SetActionLinks.")]
  public McpToolResponse GetActionConnections(
    [Description("Cube actionId to inspect (from GetProjectStructure).")] string actionId)
  {
    return Invoke(nameof(GetActionConnections), () =>
    {
      var result = _neuroBotIntegration.GetProjectStructure(new GetProjectStructureInput()).Result;
      if (result.ResultCode != ResultCode.Success)
        return McpToolResponse.Fail(result.Error ?? "Failed to get project structure.");

      // The whole project is loaded so that incoming edges from other groups are counted too.
      var graph = new ProjectGraph(result);
      var conn = graph.GetConnections(actionId);
      if (!conn.Found)
        return McpToolResponse.Fail($"Action '{actionId}' not found in the project graph.");

      return McpToolResponse.Ok(new
      {
        actionId = conn.ActionId,
        groupId = conn.GroupId,
        isStart = conn.IsStart,
        outgoing = conn.Outgoing.Select(e => new { e.Branch, e.ActionId, e.GroupId, e.Implicit }).ToArray(),
        incoming = conn.Incoming.Select(e => new { e.Branch, e.ActionId, e.GroupId, e.Implicit }).ToArray(),
      });
    }, $"actionId={actionId}");
  }

  /// <summary>
  /// Point-get: parameters, element-finder and links currently set on one cube — the read
  /// counterpart to UpdateAction / the remove-and-re-add fallback.
  /// </summary>
  /// <param name="actionId">ID of the action to inspect.</param>
  /// <param name="groupId">ID of the group containing the action.</param>
  /// <returns>JSON string with parameters, finder and links, or error message.</returns>
  [McpServerTool(Name = nameof(GetActionDetails)), Description("Returns the parameters, results and active element-finder currently set on a single action in the project, identified by actionId and groupId. Use this to inspect what an existing cube does before changing it — then call UpdateAction with the same creationTag and modified parameters. Prefer this flow over RemoveAction + AddAction when the user asks to fix or tweak an existing cube. The 'finder' field (when present) shows the active selector and its fields — e.g. for HtmlElement cubes with XPathFinder it includes the XPath expression.")]
  public McpToolResponse GetActionDetails(
    [Description("ID of the action to inspect (from GetProjectStructure).")] string actionId,
    [Description("ID of the group containing the action (from GetProjectStructure).")] string groupId)
  {
    return Invoke(nameof(GetActionDetails), () =>
    {
      var result = _neuroBotIntegration.GetActionDetails(new GetActionDetailsInput
      {
        ActionId = actionId,
        GroupId = groupId,
      }).Result;

      if (result.ResultCode != ResultCode.Success)
      {
        return McpToolResponse.Fail(result.Error ?? "Failed to get action details.");
      }

      return McpToolResponse.Ok(new
      {
        actionId = result.ActionId,
        groupId = result.GroupId,
        creationTag = result.CreationTag,
        optionTag = result.OptionTag,
        parameters = result.Parameters,
        results = result.Results,
        finderType = result.FinderType,
        finder = result.Finder,
        links = result.Links,
      });
    }, $"actionId={actionId}, groupId={groupId}");
  }

  /// <summary>
  /// Sets one or more outgoing links (OnSuccess / OnError branches) between actions in a single batch.
  /// </summary>
  /// <param name="links">JSON array of link items.</param>
  /// <returns>JSON string with per-item outcomes, or error message.</returns>
  [McpServerTool(Name = nameof(SetActionLinks)), Description("Sets one or more outgoing links between actions in a single batch. Each link points an action's branch (OnSuccess or OnError) at a target action — use this to build cycles (e.g. body → counter → back to If) or to redirect error handling. Pass targetActionId=null/empty to clear an explicit link and fall back to the implicit next-action-in-group rule (which is 'next by position' for OnSuccess and 'no successor / propagate error' for OnError). Items are processed independently; per-item outcomes come back in 'items'.")]
  public McpToolResponse SetActionLinks(
    [Description("JSON array of link items, e.g. '[{\"actionId\":\"<counter-id>\",\"groupId\":\"<group-id>\",\"branch\":\"OnSuccess\",\"targetActionId\":\"<if-id>\"}]'. Branch must be 'OnSuccess' or 'OnError'. targetActionId is the destination action, accepted either as the canonical 'groupId|actionId' path or as a bare actionId (resolved automatically); null/empty clears the explicit link and reverts to the implicit next-in-group rule. This is the ONLY supported way to set OnSuccess/OnError — never write them through the AddAction/UpdateAction 'results' map.")] string links)
  {
    const string toolName = nameof(SetActionLinks);

    Func<McpToolResponse> action = () =>
    {
      List<ActionLink> linkList;
      try
      {
        // Web defaults give case-insensitive, camel-case property matching for the link items. The
        // literal null becomes an empty list, which is still sent to the integration.
        linkList = JsonSerializer.Deserialize<List<ActionLink>>(
          links,
          new JsonSerializerOptions(JsonSerializerDefaults.Web)) ?? new List<ActionLink>();
      }
      catch (JsonException ex)
      {
        return McpToolResponse.Fail($"Invalid links JSON: {ex.Message}");
      }

      var result = _neuroBotIntegration.SetActionLinks(new SetActionLinksInput { Links = linkList }).Result;

      if (result.ResultCode != ResultCode.Success)
      {
        return McpToolResponse.Fail(result.Error ?? "Failed to set action links.");
      }

      return McpToolResponse.Ok(new { items = result.Items });
    };

    // The count comes from a separate parse of the same links JSON and is 0 when that JSON is not
    // an array.
    return Invoke(toolName, action, $"count={CountOrZero(links)}");
  }

  /// <summary>
  /// Pings the ZenvalorPoster integration to check connectivity.
  /// </summary>
  /// <returns>JSON string with success or error message.</returns>
  [McpServerTool(Name = nameof(Ping)), Description("Pings the ZenvalorPoster integration to check connectivity.")]
  public McpToolResponse Ping()
  {
    return Invoke(nameof(Ping), () =>
    {
      var result = _neuroBotIntegration.Ping().Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok();
      }

      return McpToolResponse.Fail(result.Error);
    });
  }

  /// <summary>
  /// Gets the current product version of ZenvalorPoster.
  /// </summary>
  /// <returns>JSON string with product version and variant, or error message.</returns>
  [McpServerTool(Name = nameof(GetProductVersion)), Description("Returns the current ZenvalorPoster product version and name.")]
  public McpToolResponse GetProductVersion()
  {
    return Invoke(nameof(GetProductVersion), () =>
    {
      var result = _neuroBotIntegration.GetProductVersion().Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok(new
        {
          productVersion = result.ProductVersion,
          result.ProductVariant,
        });
      }

      return McpToolResponse.Fail(result.Error);
    });
  }

  /// <summary>
  /// Gets the current recording state of the project.
  /// </summary>
  /// <returns>JSON string with recording state, or error message.</returns>
  [McpServerTool(Name = nameof(GetRecording)), Description("Gets the current recording state of the project.")]
  public McpToolResponse GetRecording()
  {
    return Invoke(nameof(GetRecording), () =>
    {
      var result = _neuroBotIntegration.GetRecording().Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok(new
        {
          isRecording = result.IsRecording,
        });
      }

      return McpToolResponse.Fail(result.Error ?? "Failed to get recording state.");
    });
  }

  /// <summary>
  /// Sets the recording state for the project, where true starts recording and false stops recording.
  /// </summary>
  /// <param name="isRecording">True to start recording, false to stop recording.</param>
  /// <returns>JSON string with success or error message.</returns>
  [McpServerTool(Name = nameof(SetRecording)), Description("Turns recording on or off in the project.")]
  public McpToolResponse SetRecording(
    [Description("True to start recording, false to stop recording")] string isRecording)
  {
    return Invoke(nameof(SetRecording), () =>
    {
      // bool.TryParse accepts only "true" or "false", ignoring case and surrounding whitespace.
      // Unlike ParseFlag, "1" and "yes" are rejected here.
      if (!bool.TryParse(isRecording, out var isRec))
        return McpToolResponse.Fail($"Invalid value for isRecording: '{isRecording}'. Expected 'true' or 'false'.");

      var result = _neuroBotIntegration.SetRecording(new SetRecordingInput
      {
        IsRecording = isRec,
      }).Result;

      if (result.ResultCode == ResultCode.Success)
      {
        return McpToolResponse.Ok();
      }

      return McpToolResponse.Fail(result.Error ?? "Failed to set recording state.");
    }, $"isRecording={isRecording}");
  }

  /// <summary>
  /// These errors come from the integration after preflight has passed. They are projected to the
  /// same five fields as the preflight errors, so a client sees one validationErrors shape
  /// whichever side rejected the input.
  /// </summary>
  private static object[] ProjectValidationErrors(
    System.Collections.Generic.IList<CyneRex.AI.MCP.Project.Abstractions.DTOs.ValidationErrorDto> errors)
  {
    // The cast to object gives a plain object[] for an array of anonymous-type elements.
    return errors.Select(e => (object)new
    {
      parameterName = e.ParameterName,
      code = e.Code,
      message = e.Message,
      expected = e.Expected,
      got = e.Got,
    }).ToArray();
  }

  /// <summary>
  /// Validates parameters + finder JSON against the schema's variant before sending them to
  /// ProjectMaker. Returns a populated <see cref="McpToolResponse"/> when validation fails (caller
  /// should return it as-is), or <c>null</c> when the input is acceptable. When the input is
  /// acceptable, the second tuple element is the parsed <see cref="BindingsInput"/> if
  /// <paramref name="finderJson"/> was supplied — the caller stores it on the action input so
  /// <c>NeuroBotIntegration</c> can materialise the right binding subtree.
  /// </summary>
  private static (McpToolResponse? preflight, BindingsInput? bindings) PreflightValidate(
    string creationTag,
    string optionTag,
    IDictionary<string, string?>? parameters,
    IDictionary<string, string?>? results,
    string? finderJson = null)
  {
    // Preflight looks the variant up in the process-wide Catalog.Instance, not through
    // ResolveCatalogTarget. Validation therefore issues no GetProductVersion or GetProjectInfo
    // call of its own.
    var lookup = CyneRex.TemplateManipulator.Schema.Catalog.Instance.Lookup(creationTag, optionTag);
    // An unknown creationTag/optionTag pair fails here, before any parameter or finder checks run.
    // The 'got' field joins the two values with '|' so the caller can see the exact pair that was
    // looked up.
    if (lookup is null)
    {
      var message =
        $"Action variant not found in the catalog. creationTag='{creationTag}', optionTag='{optionTag}'. " +
        $"Use FindActions/GetActionSchema to discover available variants.";
      return (McpToolResponse.Fail(message, new
      {
        validationErrors = new[]
        {
          new
          {
            parameterName = (string?)null,
            code = "UNKNOWN_CREATION_TAG",
            message = $"creationTag/optionTag pair ('{creationTag}' / '{optionTag}') is not declared in the catalog.",
            expected = (string[]?)null,
            got = creationTag + "|" + optionTag,
          },
        },
      }), null);
    }

    // A hidden type is rejected even though its tag pair exists in the catalog. HiddenReason is
    // sent back both as part of the message and as the single error's message.
    if (lookup.Type.Hidden)
    {
      return (McpToolResponse.Fail(
        $"Action '{creationTag}' / '{optionTag}' is hidden from AI: {lookup.Type.HiddenReason}",
        new
        {
          validationErrors = new[]
          {
            new
            {
              parameterName = (string?)null,
              code = "ACTION_HIDDEN",
              message = lookup.Type.HiddenReason,
              expected = (string[]?)null,
              got = creationTag + "|" + optionTag,
            },
          },
        }), null);
    }

    var category = lookup.Category;
    var variant = lookup.Variant;

    // Parameter errors are collected first and merged with finder errors below, so one failed call
    // reports every problem at once instead of stopping at the first.
    var paramResult = ParameterValidator.Validate(category, variant, parameters, results);

    // Parse the finder JSON if supplied. Validation uses the (possibly nested) binding tree;
    // invalid JSON or a missing discriminator both surface as friendly per-error envelopes.
    ValidationResult bindingResult = ValidationResult.Success;
    // bindingResult starts as Success, so a call without a finder can only fail on parameter
    // errors. In that case bindings stays null and is sent to the integration as null.
    BindingsInput? bindings = null;
    if (!string.IsNullOrEmpty(finderJson))
    {
      try
      {
        // Malformed finder JSON is reported as a plain failure without a validationErrors list,
        // unlike the other preflight failures.
        bindings = BindingsJsonParser.Parse(finderJson, string.Empty);
      }
      catch (System.Text.Json.JsonException ex)
      {
        return (McpToolResponse.Fail($"Invalid finder JSON: {ex.Message}"), null);
      }

      // Harvest FinderType / selection / profile from the root object itself instead of
      // requiring them one level deep under the discriminator key. Nested arrays stay nested.
      if (!string.IsNullOrEmpty(category?.BindingDiscriminator) &&
          bindings.Scalars.TryGetValue(category.BindingDiscriminator!, out var promoted))
      {
        // The discriminator is accepted as a top-level scalar and moved out of Scalars. Example,
        // with discriminator "FinderType": {"FinderType":"XPathFinder","XPath":"//a"} becomes
        // Discriminator "XPathFinder" with Scalars {XPath}. Removing it keeps the discriminator
        // from being validated as an ordinary binding field. A JSON null value becomes an empty
        // string and then hits the missing-discriminator check below.
        bindings.Discriminator = promoted ?? string.Empty;
        bindings.Scalars.Remove(category.BindingDiscriminator!);
      }

      // An empty discriminator is only an error when the category declares one. A category without
      // a discriminator goes on to ValidateBindings with an empty discriminator.
      if (string.IsNullOrEmpty(bindings.Discriminator))
      {
        // No discriminator although the action declares one: the finder JSON omits it.
        if (!string.IsNullOrEmpty(category?.BindingDiscriminator))
        {
          return (McpToolResponse.Fail($"Finder requires a discriminator.", new
          {
            validationErrors = new[]
            {
              new
              {
                parameterName = category.BindingDiscriminator,
                code = "BINDING_DISCRIMINATOR_REQUIRED",
                message =
                  $"`finder` was provided but '{category.BindingDiscriminator}' is missing. " +
                  $"Add it as a top-level key inside the finder JSON. " +
                  $"Allowed values: {string.Join(", ", category.Bindings.Select(b => b.DiscriminatorValue))}.",
                expected = category.Bindings.Select(b => b.DiscriminatorValue).ToArray(),
                got = (string?)null,
              },
            },
          }), null);
        }
      }

      // Binding validation runs on the payload form of the parsed tree, after the discriminator
      // has been promoted and removed.
      var payload = BindingsJsonParser.ToPayload(bindings);
      bindingResult = ParameterValidator.ValidateBindings(category, variant, bindings.Discriminator, payload);
    }

    // Bindings are handed back only when both checks pass. Every failure path returns null
    // bindings, so callers must return the response and never use the tuple's second element.
    if (paramResult.IsValid && bindingResult.IsValid) return (null, bindings);

    // Parameter errors come before binding errors in the combined list.
    var combined = paramResult.Errors.Concat(bindingResult.Errors);
    return (McpToolResponse.Fail("Parameter validation failed before sending to ProjectMaker.", new
    {
      validationErrors = combined.Select(e => new
      {
        parameterName = e.ParameterName,
        code = e.Code,
        message = e.Message,
        expected = e.Expected,
        got = e.Got,
      }).ToArray(),
    }), null);
  }

  /// <summary>
  /// Resolve the V4 catalog flavor for the live ZenvalorPoster instance, caching the answer per process.
  /// Droid detection comes from <c>GetProductVersion.ProductVariant</c>, and real phone only then from
  /// <c>GetProjectInfo.IsRealPhone</c>.
  /// </summary>
  private CyneRex.TemplateManipulator.V4.CatalogTarget ResolveCatalogTarget()
  {
    // The target is cached only on success. Both failure paths below throw before assigning
    // _catalogTarget, so a call made while ProjectMaker is still starting leaves the cache empty,
    // and the next tool call asks again.
    if (_catalogTarget is { } cached) return cached;

    var versionResult = _neuroBotIntegration.GetProductVersion().Result;
    // A success result with an empty ProductVariant is treated like a failed call. Without a
    // variant, desktop and droid cannot be told apart.
    if (versionResult is null || versionResult.ResultCode != ResultCode.Success || string.IsNullOrEmpty(versionResult.ProductVariant))
      throw new System.InvalidOperationException(
        $"Cannot resolve the action catalog: GetProductVersion failed ({versionResult?.ResultCode.ToString() ?? "no response"}). " +
        $"ProjectMaker may still be starting — retry shortly.");

    // The product variant names the product; a case-insensitive "Droid" marks the droid build.
    var isDroid = versionResult.ProductVariant.IndexOf("Droid", StringComparison.OrdinalIgnoreCase) >= 0;
    // The desktop flavour is settled from the product variant alone, so GetProjectInfo is only
    // called for droid builds. For example, a ProductVariant containing "droid" in any case
    // selects one of the two droid targets.
    if (!isDroid)
    {
      _catalogTarget = CatalogTarget.Desktop;
      return _catalogTarget.Value;
    }

    var projectInfo = _neuroBotIntegration.GetProjectInfo(new GetProjectInfoInput()).Result;
    if (projectInfo is null || projectInfo.ResultCode != ResultCode.Success)
      throw new System.InvalidOperationException(
        $"Cannot resolve the ZenvalorDroid catalog variant: GetProjectInfo failed ({projectInfo?.ResultCode.ToString() ?? "no response"}). " +
        $"ProjectMaker may still be starting — retry shortly.");

    // For a droid build, IsRealPhone picks DroidRealPhone and anything else picks ZDroidEmulator.
    // The answer is fixed for the rest of the process, even if a different project is opened
    // later.
    _catalogTarget = projectInfo.IsRealPhone ? CatalogTarget.DroidRealPhone : CatalogTarget.ZDroidEmulator;
    return _catalogTarget.Value;
  }
  /// <summary>
  /// Fills a missing optionTag from the third '|' segment of creationTag. For example,
  /// "action|VariableOperations|SetValue" gives "SetValue", and "a|b|c|d" gives "c". An explicit
  /// optionTag always wins. A tag with fewer than three segments, or an empty third one such as
  /// "a|b|", returns the input optionTag unchanged (null or empty).
  /// </summary>
  private static string? DeriveOptionTagIfMissing(string creationTag, string? optionTag)
  {
    if (!string.IsNullOrEmpty(optionTag)) return optionTag;
    if (string.IsNullOrEmpty(creationTag)) return optionTag;
    var parts = creationTag.Split('|');
    return parts.Length >= 3 && !string.IsNullOrEmpty(parts[2]) ? parts[2] : optionTag;
  }

  /// <summary>
  /// Logs a tool invocation (start, done or fail, with elapsed time) and returns the tool's response.
  /// Method intent: centralises the MCP tool logging so each tool method stays focused on its action.
  /// </summary>
  /// <param name="toolName">Name of the MCP tool being invoked.</param>
  /// <param name="action">The tool's body, producing the response.</param>
  /// <param name="parameters">Optional display string of the tool's arguments.</param>
  /// <returns>The response produced by the tool's body.</returns>
  private McpToolResponse Invoke(string toolName, System.Func<McpToolResponse> action, string? parameters = null)
  {
    // The parameters text is built by each caller before Invoke runs, so it is evaluated before
    // the tool body. In AddAction and UpdateAction the logged optionTag is therefore the value the
    // caller passed (possibly null), not the one DeriveOptionTagIfMissing later assigns inside the
    // body.
    _logger.LogInformation("[McpTool] {ToolName} invoked{Params}", toolName, parameters != null ? $" with: {parameters}" : "");

    var sw = Stopwatch.StartNew();
    try
    {
      // Any exception from the body, including ResolveCatalogTarget's InvalidOperationException
      // and failures surfaced through .Result, is turned into a failed response carrying the
      // exception message. A tool call never throws back to the MCP server.
      var response = action();
      sw.Stop();
      // The logged size is the length of Body's ToString text, and 0 when there is no body.
      var bodyLength = response.Body?.ToString()?.Length ?? 0;
      // Failed responses are logged as warnings with their error text. Only exceptions are logged
      // as errors.
      if (response.Success)
        _logger.LogInformation("[McpTool] {ToolName} completed in {ElapsedMs}ms, response body size: {BodySize} chars", toolName, sw.ElapsedMilliseconds, bodyLength);
      else
        _logger.LogWarning("[McpTool] {ToolName} returned failure in {ElapsedMs}ms: {Error}", toolName, sw.ElapsedMilliseconds, response.Error);
      return response;
    }
    catch (System.Exception ex)
    {
      sw.Stop();
      _logger.LogError(ex, "[McpTool] {ToolName} FAILED after {ElapsedMs}ms", toolName, sw.ElapsedMilliseconds);
      return McpToolResponse.Fail(ex.Message);
    }
  }
}
