using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Имена колонок <c>Columns</c> и флаг <c>HasHeaders</c> запрошенной таблицы.
/// </summary>
public class GetTableColumnsResult : ResultBase
{
    public IEnumerable<string> Columns { get; set; }
    /// <summary>
    /// HasHeaders flags a header row; ColumnHeaders gives header text per column.
    /// </summary>
    public bool HasHeaders { get; set; }
    /// <summary>
    /// Header text per column.
    /// </summary>
    public IEnumerable<string> ColumnHeaders { get; set; }
}
