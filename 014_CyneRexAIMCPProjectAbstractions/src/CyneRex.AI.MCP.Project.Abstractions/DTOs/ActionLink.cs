namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Ребро графа проекта: Branch = OnSuccess | OnError | Case:N | Default.
/// </summary>
public class ActionLink
{
    public string ActionId { get; set; }
    public string GroupId { get; set; }
    /// <summary>
    /// Case branches carry a zero-based index, so the first switch case is "Case:0".
    /// </summary>
    public string Branch { get; set; }
    public string TargetActionId { get; set; }

    /// <summary>Неявный переход "к следующему в группе" при пустой OnSuccess.</summary>
    public bool IsImplicit { get; set; }
}
