using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Requested page of log entries.
/// </summary>
public class GetExecutionLogsResult : ResultBase
{
    /// <summary>
    /// Entries for the requested skip and max-count page at the chosen severity.
    /// </summary>
    public LogInfo[] Logs { get; set; }
}
