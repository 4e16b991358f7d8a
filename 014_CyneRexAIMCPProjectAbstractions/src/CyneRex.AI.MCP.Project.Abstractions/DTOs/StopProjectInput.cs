using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Остановка текущего проекта.
/// </summary>
public class StopProjectInput : InputBase
{
}
