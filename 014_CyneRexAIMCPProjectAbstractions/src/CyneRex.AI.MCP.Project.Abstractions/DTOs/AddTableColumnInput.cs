using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Добавление колонки в существующую таблицу проекта.
/// </summary>
public class AddTableColumnInput : InputBase
{
    /// <summary>Имя целевой таблицы.</summary>
    public string Name { get; set; }
}
