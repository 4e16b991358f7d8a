namespace CyneRex.AI.Application.Services;

/// <summary>The tool servers (MCP) that the chat's agents get, by name.</summary>
public sealed class ToolManagementService
{
    private readonly IReadOnlyDictionary<string, string> _mcpServers;

    public ToolManagementService(IReadOnlyDictionary<string, string> mcpServers)
    {
        _mcpServers = mcpServers ?? new Dictionary<string, string>();
    }

    public IReadOnlyDictionary<string, string> GetAllTools() => _mcpServers;
}
