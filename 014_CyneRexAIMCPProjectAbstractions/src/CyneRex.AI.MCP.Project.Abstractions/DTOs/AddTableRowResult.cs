using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат добавления строки в таблицу.
/// </summary>
public class AddTableRowResult : ResultBase
{
}
