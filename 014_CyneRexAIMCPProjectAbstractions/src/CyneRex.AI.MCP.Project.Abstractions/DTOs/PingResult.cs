using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Reachability сигнал.
/// </summary>
public class PingResult : ResultBase
{
}
