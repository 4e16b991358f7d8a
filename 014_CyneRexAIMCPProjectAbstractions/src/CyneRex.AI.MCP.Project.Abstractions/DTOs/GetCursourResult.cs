using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Текущее действие проекта как <c>{GroupId, ActionId}</c>.
/// </summary>
public class GetCursourResult : ResultBase
{
    /// <summary>
    /// Current action, given as an action and group id pair.
    /// </summary>
    public string ActionId { get; set; }
    public string GroupId { get; set; }
}
