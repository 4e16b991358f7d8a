using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) обновление таблиц проекта, сопоставление по имени.
/// </summary>
public class UpdateTablesInput : InputBase
{
    public IList<TableDefinition> Tables { get; set; }
}
