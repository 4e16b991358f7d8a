using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Включение или выключение записи.
/// </summary>
public class SetRecordingInput : InputBase
{
    public bool IsRecording { get; set; }
}
