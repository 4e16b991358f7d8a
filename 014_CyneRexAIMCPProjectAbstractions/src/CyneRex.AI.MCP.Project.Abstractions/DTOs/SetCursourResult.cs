using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат перевода курсора.
/// </summary>
public class SetCursourResult : ResultBase
{
}
