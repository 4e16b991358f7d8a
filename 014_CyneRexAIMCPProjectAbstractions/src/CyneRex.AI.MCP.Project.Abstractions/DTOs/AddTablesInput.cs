using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) создание таблиц проекта.
/// </summary>
public class AddTablesInput : InputBase
{
    /// <summary>Определения создаваемых таблиц.</summary>
    public IList<TableDefinition> Tables { get; set; }
}
