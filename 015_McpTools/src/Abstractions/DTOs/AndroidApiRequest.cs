namespace CyneRex.AI.MCP.Android.Abstractions.DTOs;

/// <summary>
/// Body of a request to the Android management service.
/// </summary>
public class AndroidApiRequest
{
}
