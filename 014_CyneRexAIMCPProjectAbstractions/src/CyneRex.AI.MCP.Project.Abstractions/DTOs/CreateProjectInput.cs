using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Создание проекта.
/// </summary>
public class CreateProjectInput : InputBase
{
}
