using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) удаление переменных проекта по именам.
/// </summary>
public class RemoveVariablesInput : InputBase
{
    /// <summary>Имена удаляемых переменных.</summary>
    public IList<string> Names { get; set; }
}
