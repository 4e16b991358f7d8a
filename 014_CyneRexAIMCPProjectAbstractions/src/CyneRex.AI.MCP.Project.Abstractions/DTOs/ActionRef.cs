namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Ссылка на действие проекта (группа + id).
/// </summary>
public class ActionRef
{
    /// <summary>
    /// Move requests address an action by this group and action id pair.
    /// </summary>
    public string GroupId { get; set; }
    public string ActionId { get; set; }
}
