using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат переключения записи.
/// </summary>
public class SetRecordingResult : ResultBase
{
}
