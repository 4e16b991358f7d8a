using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Per-item исходы пакетного (bulk) удаления списков.
/// </summary>
public class RemoveListsResult : ResultBase
{
    /// <summary>
    /// Per-item outcomes, each with its own ResultCode and Error text.
    /// </summary>
    public IList<BatchItemOutcome> Items { get; set; }
}
