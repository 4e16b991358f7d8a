namespace CyneRex.AI.MCP.Android.Abstractions.DTOs;

/// <summary>
/// Envelope of every answer of the Android management service.
/// </summary>
public class AndroidApiResponse<T>
{
    public bool Success { get; set; }
    public string? Error { get; set; }
    public T? Result { get; set; }
}
