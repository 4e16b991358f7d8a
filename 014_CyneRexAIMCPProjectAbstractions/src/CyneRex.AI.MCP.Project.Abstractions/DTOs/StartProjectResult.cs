using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат запуска проекта.
/// </summary>
public class StartProjectResult : ResultBase
{
    public bool Started { get; set; }
}
