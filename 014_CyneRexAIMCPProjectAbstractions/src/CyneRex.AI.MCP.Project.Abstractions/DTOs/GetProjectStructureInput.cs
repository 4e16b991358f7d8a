using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Опциональная область снимка структуры проекта: весь проект или одна группа.
/// </summary>
public class GetProjectStructureInput : InputBase
{
    /// <summary>Ограничить структуру этой группой; пустой / отсутствующий — вся структура проекта.</summary>
    public string GroupId { get; set; }
}
