using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Возвращает идентичность созданного проекта (имя, путь, id).
/// </summary>
public class CreateProjectResult : ResultBase
{
    /// <summary>
    /// Name, path and id of the project that was just created.
    /// </summary>
    public string ProjectName { get; set; }
    public string ProjectPath { get; set; }
    public string ProjectId { get; set; }
}
