using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат остановки проекта.
/// </summary>
public class StopProjectResult : ResultBase
{
}
