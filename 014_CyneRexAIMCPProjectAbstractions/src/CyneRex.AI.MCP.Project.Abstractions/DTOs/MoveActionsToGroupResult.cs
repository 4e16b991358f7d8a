using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат перемещения действий.
/// </summary>
public class MoveActionsToGroupResult : ResultBase
{
    /// <summary>Адрес целевой группы.</summary>
    public string TargetGroupId { get; set; }

    /// <summary>Перемещенные действия.</summary>
    public List<ActionRef> MovedActions { get; set; }
}
