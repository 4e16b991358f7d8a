using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Определения всех переменных проекта — та же форма, что у <see cref="VariableDefinition"/>.
/// </summary>
public class GetVariablesResult : ResultBase
{
    public IList<VariableDefinition> Variables { get; set; }
    /// <summary>
    /// Number of project variables returned in the Variables list.
    /// </summary>
    public int TotalCount { get; set; }
}
