/*
 * Request input naming the action to remove, by its action id and group id.
 */
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Действие для удаления.
/// </summary>
public class RemoveActionInput : InputBase
{
    public string ActionId { get; set; }
    public string GroupId { get; set; }
}
