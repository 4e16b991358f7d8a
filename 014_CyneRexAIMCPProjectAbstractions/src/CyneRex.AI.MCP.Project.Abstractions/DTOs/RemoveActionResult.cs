using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат удаления действия.
/// </summary>
public class RemoveActionResult : ResultBase
{
}
