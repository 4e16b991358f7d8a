using System.Collections.Generic;

namespace CyneRex.AI.MCP.Project.Abstractions.Graph;

/// <summary>
/// Сырая группа проекта для построения графа; резолв целей выполняет билдер.
/// </summary>
public sealed class GraphSourceGroup
{
    public string GroupId { get; set; }
    public string Label { get; set; }
    /// <summary>
    /// Group coordinates, copied onto every action of the group.
    /// </summary>
    public int X { get; set; }
    public int Y { get; set; }
    public IReadOnlyList<GraphSourceAction> Actions { get; set; }
}
