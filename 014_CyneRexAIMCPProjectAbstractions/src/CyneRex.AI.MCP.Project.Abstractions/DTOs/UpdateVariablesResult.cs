using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетный (bulk) результат обновления: per-item исходы.
/// </summary>
public class UpdateVariablesResult : ResultBase
{
    public IList<BatchItemOutcome> Items { get; set; }
}
