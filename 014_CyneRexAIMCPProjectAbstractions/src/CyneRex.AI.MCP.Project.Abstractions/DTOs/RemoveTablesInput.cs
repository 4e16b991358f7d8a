using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) удаление таблиц проекта по именам.
/// </summary>
public class RemoveTablesInput : InputBase
{
    /// <summary>Имена удаляемых таблиц.</summary>
    public IList<string> Names { get; set; }
}
