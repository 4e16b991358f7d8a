using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) удаление списков проекта по именам.
/// </summary>
public class RemoveListsInput : InputBase
{
    /// <summary>Имена удаляемых списков.</summary>
    public IList<string> Names { get; set; }
}
