namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Действие проекта в плоском графе (get_project_structure).
/// </summary>
public class ActionInfo
{
    public string ActionId { get; set; }
    public string GroupId { get; set; }
    public string Type { get; set; }
    public string OptionTag { get; set; }
    public string Label { get; set; }
    public string GroupLabel { get; set; }

    /// <summary>Координаты группы действия.</summary>
    public int X { get; set; }
    public int Y { get; set; }
    /// <summary>
    /// Zero-based position of the action in its group's action list, in the order the builder
    /// enumerates it.
    /// </summary>
    public int IndexInGroup { get; set; }

    public bool IsSwitch { get; set; }
    public bool Disabled { get; set; }
    /// <summary>
    /// True only when ActionId is non-null and equals the resolved start action id.
    /// </summary>
    public bool IsStart { get; set; }

    /// <summary>Действие достижимо из цели ветки OnError.</summary>
    public bool OnErrorPath { get; set; }
}
