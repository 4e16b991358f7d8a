using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетный результат установки переходов: per-item исходы.
/// </summary>
public class SetActionLinksResult : ResultBase
{
    public IList<BatchItemOutcome> Items { get; set; }
}
