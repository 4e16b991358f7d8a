using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат добавления колонки в таблицу (возвращаемое имя колонки).
/// </summary>
public class AddTableColumnResult : ResultBase
{
    /// <summary>
    /// Column name as the operation reports it back.
    /// </summary>
    public string ColumnName { get; set; }
}
