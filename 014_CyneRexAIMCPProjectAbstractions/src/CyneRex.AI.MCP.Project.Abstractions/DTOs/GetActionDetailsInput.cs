/*
 * Request input naming one action to describe, by its action id and group id.
 */
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Идентификация действия.
/// </summary>
public class GetActionDetailsInput : InputBase
{
    public string ActionId { get; set; }
    public string GroupId { get; set; }
}
