namespace CyneRex.AI.MCP.Android.Abstractions.DTOs;

public class ScreenSizeDto
{
    public int Width { get; set; }
    public int Height { get; set; }
}
