/*
 * Serves an MCP tool that reads a JSON digest of a C# API from a resource embedded in this
 * assembly and returns either an index of every type or the full record of one type. Each call to
 * GetCodeApi reloads and deserializes the resource through LoadDocument, then FindType resolves
 * the requested name against the loaded types. The internal classes below mirror the JSON shape
 * and are filled by System.Text.Json. A missing resource, bad JSON or an unknown type name becomes
 * a failure response rather than an exception reaching the MCP host.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using ModelContextProtocol.Server;

using CyneRex.AI.MCP.Project.DTOs;
using CyneRex.AI.MCP.Project.Options;

namespace CyneRex.AI.MCP.Project.Tools;

/// <summary>
/// MCP tools that surface a digest of the C# API LLM-authored OwnCode|CSharp cubes can call against
/// the <c>project</c> (<c>IZenvalorPosterProjectModel</c>) and <c>instance</c> (<c>Instance</c>) parameters.
/// The digest is read from a JSON resource stream embedded into this assembly.
/// </summary>
public class CodeApiTools
{
    private readonly ILogger<CodeApiTools> _logger;
    /// <summary>
    /// Read once from options at construction; LoadDocument receives it on every tool call.
    /// </summary>
    private readonly string _embeddedResourceName;

    public CodeApiTools(IOptions<CodeApiOptions> options, ILogger<CodeApiTools> logger)
    {
        _logger = logger;
        _embeddedResourceName = options.Value.EmbeddedResourceName;
    }

    [Description(
        "Returns the C# API surface that LLM-authored OwnCode|CSharp cubes can call against the " +
        "'project' (IZenvalorPosterProjectModel) and 'instance' (Instance) parameters. Use this " +
        "BEFORE writing a CSharp cube to discover real method names / parameter types / " +
        "docstrings — do not guess. Without typeName: returns the type index (name + " +
        "namespace + kind + summary). With typeName: returns one type's full member list " +
        "(properties, methods, fields, events) with signatures and summaries. Backed by an " +
        "embedded digest of CyneRex.InterfacesLibrary / CyneRex.CommandCenter / " +
        "CyneRex.Macros / CyneRex.Emulation built from the assemblies' XML docs.")]
    [McpServerTool(Name = nameof(GetCodeApi))]
    public McpToolResponse GetCodeApi(
        [Description("Optional. Type name to look up — accepts either the short name " +
                     "('IZenvalorTable') or the full name " +
                     "('CyneRex.InterfacesLibrary.ProjectModel.IZenvalorTable'). Omit to get the " +
                     "type index.")]
        string? typeName = null)
    {
        // A missing resource or malformed JSON throws inside LoadDocument, and the catch below
        // turns it into a Fail response.
        try
        {
            var doc = LoadDocument(_embeddedResourceName);

            // Null, empty or whitespace-only input selects index mode instead of a lookup.
            if (string.IsNullOrWhiteSpace(typeName))
            {
                // The index leaves out member lists and reports only memberCount per type, which
                // keeps the response small.
                return McpToolResponse.Ok(new
                {
                    sources = doc.Sources,
                    types = doc.Types.Select(t => new
                    {
                        name = t.Name,
                        fullName = t.FullName,
                        @namespace = t.Namespace,
                        kind = t.Kind,
                        summary = t.Summary,
                        memberCount = t.Members.Count
                    }).ToArray()
                });
            }

            var match = FindType(doc, typeName);
            if (match is null)
            {
                return McpToolResponse.Fail(
                    $"Type '{typeName}' was not found in the embedded code API. " +
                    $"Call GetCodeApi() without arguments to see available types.");
            }

            // Detail mode returns the member list as deserialized, including parameters, return
            // text and flags.
            return McpToolResponse.Ok(new
            {
                name = match.Name,
                fullName = match.FullName,
                @namespace = match.Namespace,
                kind = match.Kind,
                summary = match.Summary,
                baseType = match.BaseType,
                interfaces = match.Interfaces,
                members = match.Members
            });
        }
        catch (System.Exception ex)
        {
            _logger.LogError(ex, "GetCodeApi failed for typeName={TypeName}", typeName);
            // Only the exception message reaches the caller; the full exception is in the log.
            return McpToolResponse.Fail($"GetCodeApi failed: {ex.Message}");
        }
    }

    /// <summary>
    /// Tries three passes in priority order: exact full name (ordinal), full name ignoring case,
    /// then short name ignoring case. For example, "izenvalortable" misses both full-name passes
    /// and matches a type whose Name is "IZenvalorTable". When several types share a short name,
    /// the first one in document order wins.
    /// </summary>
    private static CodeApiType? FindType(CodeApiDocument doc, string query)
    {
        var byFull = doc.Types.FirstOrDefault(t =>
            string.Equals(t.FullName, query, System.StringComparison.Ordinal));
        if (byFull is not null)
            return byFull;

        var byFullIgnoreCase = doc.Types.FirstOrDefault(t =>
            string.Equals(t.FullName, query, System.StringComparison.OrdinalIgnoreCase));
        if (byFullIgnoreCase is not null)
            return byFullIgnoreCase;

        return doc.Types.FirstOrDefault(t =>
            string.Equals(t.Name, query, System.StringComparison.OrdinalIgnoreCase));
    }

    private static CodeApiDocument LoadDocument(string resourceName)
    {
        var assembly = typeof(CodeApiTools).Assembly;
        // A null stream means the name is not in the assembly manifest, so an explanatory
        // exception is thrown; the using disposes the stream after deserialization.
        using var stream = assembly.GetManifestResourceStream(resourceName)
            ?? throw new System.InvalidOperationException(
                $"Embedded resource '{resourceName}' was not found. " +
                $"Re-run CyneRex.AI.CodeApi.Generator and ensure the resource " +
                $"is in the MCP.Project csproj <EmbeddedResource> ItemGroup.");

        // Web defaults use camelCase names and case-insensitive matching, so JSON keys like
        // "fullName" bind to FullName. A JSON literal null deserializes to null and is rejected
        // here.
        return JsonSerializer.Deserialize<CodeApiDocument>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web))
               ?? throw new System.InvalidOperationException(
                   $"Embedded {resourceName} deserialised to null.");
    }
}

internal sealed class CodeApiDocument
{
    public string? Generated { get; set; }
    public List<CodeApiSource> Sources { get; set; } = new();
    public List<CodeApiType> Types { get; set; } = new();
}

internal sealed class CodeApiSource
{
    public string? Assembly { get; set; }
    public string? Version { get; set; }
}

/// <summary>
/// Defaults of "" and empty lists keep these non-null when the JSON omits them, so callers such as
/// Members.Count need no null checks.
/// </summary>
internal sealed class CodeApiType
{
    public string Name { get; set; } = "";
    public string FullName { get; set; } = "";
    public string Namespace { get; set; } = "";
    public string Kind { get; set; } = "";
    public string? Summary { get; set; }
    public string? BaseType { get; set; }
    public List<string> Interfaces { get; set; } = new();
    public List<CodeApiMember> Members { get; set; } = new();
}

internal sealed class CodeApiMember
{
    public string Kind { get; set; } = "";
    public string Name { get; set; } = "";
    public string Signature { get; set; } = "";
    public string? Summary { get; set; }
    /// <summary>
    /// Unlike the lists on CodeApiType, Parameters and RefersTo stay null when absent from the
    /// JSON.
    /// </summary>
    public List<CodeApiParam>? Parameters { get; set; }
    public string? Returns { get; set; }
    public bool IsStatic { get; set; }
    public bool IsObsolete { get; set; }
    public List<string>? RefersTo { get; set; }
}

internal sealed class CodeApiParam
{
    public string Name { get; set; } = "";
    public string Type { get; set; } = "";
    public string? Summary { get; set; }
}
