using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;
using CyneRex.AI.MCP.Project.Abstractions.Enums;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Page selection for execution log entries recorded by the project logger.
/// </summary>
public class GetExecutionLogsInput : InputBase
{
    /// <summary>Number of log entries to skip.</summary>
    public int SkipCount { get; set; }

    /// <summary>Maximum number of entries to return.</summary>
    public int MaxCount { get; set; }

    /// <summary>Severity filter.</summary>
    public LogLevel LogLevel { get; set; }
}
