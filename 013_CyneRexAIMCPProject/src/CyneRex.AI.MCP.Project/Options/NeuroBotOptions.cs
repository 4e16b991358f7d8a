/*
 * Settings for the NeuroBot section: the service base URL and the request timeout in seconds.
 */
namespace CyneRex.AI.MCP.Project.Options;

public class NeuroBotOptions
{
    public const string SectionName = "NeuroBot";
    public string BaseUrl { get; set; } = "http://localhost:5299/api/neurobot";
    public int RequestTimeoutSeconds { get; set; } = 100;
}
