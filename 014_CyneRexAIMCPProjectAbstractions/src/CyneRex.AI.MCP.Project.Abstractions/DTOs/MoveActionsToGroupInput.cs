using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Перемещение действий в другую группу проекта. Bulk-эндпоинт: одно действие = одиночный move.
/// </summary>
public class MoveActionsToGroupInput : InputBase
{
    /// <summary>Перемещаемые действия.</summary>
    public List<ActionRef> Actions { get; set; }

    /// <summary>Целевая группа.</summary>
    public string TargetGroupId { get; set; }

    /// <summary>Действие, после которого вставляются перемещаемые.</summary>
    public string AfterActionId { get; set; }
}
