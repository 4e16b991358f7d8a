using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Имена колонок <c>Columns</c>, <c>TotalCount</c> таблицы и запрошенная страница строк <c>Rows</c>.
/// </summary>
public class GetTableRowsResult : ResultBase
{
    /// <summary>
    /// One string array per row. TotalCount counts every row in the table, not just this page.
    /// </summary>
    public IEnumerable<string[]> Rows { get; set; }
    public IEnumerable<string> Columns { get; set; }
    public int TotalCount { get; set; }
}
