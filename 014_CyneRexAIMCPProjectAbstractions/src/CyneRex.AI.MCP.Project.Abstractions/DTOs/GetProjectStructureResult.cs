using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Плоский граф проекта: все действия по группам и типизированные связи переходов,
/// адреса — GroupId+ActionId. <see cref="StartActionId"/> — адрес стартового действия.
/// </summary>
public class GetProjectStructureResult : ResultBase
{
    public ActionInfo[] Actions { get; set; }
    public List<ActionLink> Links { get; set; }
    /// <summary>
    /// Both start fields stay null when the raw start target does not resolve through the action
    /// map.
    /// </summary>
    public string StartActionId { get; set; }
    public string StartGroupId { get; set; }
}
