using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Recording state: true while recording is active.
/// </summary>
public class GetRecordingResult : ResultBase
{
    /// <summary>
    /// True only while recording is active.
    /// </summary>
    public bool IsRecording { get; set; }
}
