using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Открытие проекта по пути.
/// </summary>
public class OpenProjectInput : InputBase
{
    /// <summary>
    /// File path of the project to open.
    /// </summary>
    public string Path { get; set; }
}
