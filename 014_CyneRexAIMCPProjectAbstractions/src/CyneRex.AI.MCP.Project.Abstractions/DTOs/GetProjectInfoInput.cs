using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Snapshot from current project file-state.
/// </summary>
public class GetProjectInfoInput : InputBase
{
}
