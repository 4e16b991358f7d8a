using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат добавления элементов в список.
/// </summary>
public class AddListItemsResult : ResultBase
{
}
