using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Определения всех списков проекта.
/// </summary>
public class GetListsResult : ResultBase
{
    /// <summary>
    /// One ListDefinition per project list, in the same shape create takes.
    /// </summary>
    public IList<ListDefinition> Lists { get; set; }
}
