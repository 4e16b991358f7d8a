/*
 * Chooses the embedded JSON resource that supplies the code API, defaulting to DefaultResource.
 */
namespace CyneRex.AI.MCP.Project.Options;

public sealed class CodeApiOptions
{
    public const string DefaultResource = "CyneRex.AI.MCP.Project.Resources.code-api.json";
    public const string ZDroidResource = "CyneRex.AI.MCP.Project.Resources.code-zdroid-api.json";

    public string EmbeddedResourceName { get; set; } = DefaultResource;
}
