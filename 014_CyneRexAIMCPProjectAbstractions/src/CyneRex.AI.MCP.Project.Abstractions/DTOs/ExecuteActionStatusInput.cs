using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Идентификация действия, статус выполнения которого запрашивается.
/// </summary>
public class ExecuteActionStatusInput : InputBase
{
    /// <summary>
    /// Action whose status is asked for, by action and group id.
    /// </summary>
    public string ActionId { get; set; }
    public string GroupId { get; set; }
}
