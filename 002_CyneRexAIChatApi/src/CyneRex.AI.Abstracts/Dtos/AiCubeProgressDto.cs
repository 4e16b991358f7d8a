namespace CyneRex.AI.Abstracts.Dtos;

/// <summary>One NDJSON line of the AI-cube host's progress stream: progress, final or error.</summary>
public sealed class AiCubeProgressDto
{
    public string Type { get; set; }

    public string Message { get; set; }
}
