using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Сохранение проекта по пути.
/// </summary>
public class SaveProjectInput : InputBase
{
    /// <summary>
    /// File path the project is saved to.
    /// </summary>
    public string Path { get; set; }
}
