using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) создание переменных проекта.
/// </summary>
public class AddVariablesInput : InputBase
{
    /// <summary>Определения создаваемых переменных.</summary>
    public IList<VariableDefinition> Variables { get; set; }
}
