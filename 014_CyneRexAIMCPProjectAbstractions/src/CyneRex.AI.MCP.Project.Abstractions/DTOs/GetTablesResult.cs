using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Определения всех таблиц проекта — те же поля, что принимает create.
/// </summary>
public class GetTablesResult : ResultBase
{
    /// <summary>
    /// Same definition shape that the bulk create accepts.
    /// </summary>
    public IList<TableDefinition> Tables { get; set; }
}
