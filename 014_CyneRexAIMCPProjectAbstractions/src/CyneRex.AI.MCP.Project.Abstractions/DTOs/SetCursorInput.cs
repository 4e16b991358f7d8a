using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Перевод курсора проекта на действие <c>{GroupId, ActionId}</c>.
/// </summary>
public class SetCursorInput : InputBase
{
    public string ActionId { get; set; }
    public string GroupId { get; set; }
}
