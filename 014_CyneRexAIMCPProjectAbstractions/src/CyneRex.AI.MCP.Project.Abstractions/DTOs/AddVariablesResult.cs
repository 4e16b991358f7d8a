using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетный (bulk) результат создания переменных проекта: per-item исходы.
/// </summary>
public class AddVariablesResult : ResultBase
{
    /// <summary>
    /// Per-item outcomes, each with its own ResultCode and Error text.
    /// </summary>
    public IList<BatchItemOutcome> Items { get; set; }
}
