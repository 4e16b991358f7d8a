namespace CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

/// <summary>
/// База всех входных DTO NeuroBot API.
/// </summary>
public abstract class InputBase
{
}
