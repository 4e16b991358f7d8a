using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Идентификация действия для выполнения.
/// </summary>
public class ExecuteActionInput : InputBase
{
    /// <summary>
    /// Action to run, addressed by action and group id.
    /// </summary>
    public string ActionId { get; set; }
    public string GroupId { get; set; }
}
