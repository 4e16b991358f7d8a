using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетный (bulk) результат создания списков: per-item исходы.
/// </summary>
public class AddListsResult : ResultBase
{
    /// <summary>
    /// Per-item outcomes, each with its own ResultCode and Error text.
    /// </summary>
    public IList<BatchItemOutcome> Items { get; set; }
}
