using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Запуск текущего проекта.
/// </summary>
public class StartProjectInput : InputBase
{
}
