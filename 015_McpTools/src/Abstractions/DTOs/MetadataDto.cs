namespace CyneRex.AI.MCP.Android.Abstractions.DTOs;

public class MetadataDto
{
    public string? Id { get; set; }
    public string? Name { get; set; }
    public string? Title { get; set; }
    public bool IsRunning { get; set; }
}
