using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) обновление переменных проекта, сопоставление по имени.
/// </summary>
public class UpdateVariablesInput : InputBase
{
    public IList<VariableDefinition> Variables { get; set; }
}
