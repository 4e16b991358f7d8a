using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) удаление Google-таблиц проекта по именам.
/// </summary>
public class RemoveGoogleSpreadsheetsInput : InputBase
{
    /// <summary>Имена удаляемых Google-таблиц.</summary>
    public IList<string> Names { get; set; }
}
