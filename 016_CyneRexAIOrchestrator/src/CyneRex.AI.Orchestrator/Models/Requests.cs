namespace CyneRex.AI.Orchestrator.Models;

/// <summary>
/// Strings default to empty and McpEndpoints to an empty array. SeedMessages has no initializer and
/// stays null when absent.
/// </summary>
public class OrchestratorRequest
{
    public string SessionId { get; set; } = string.Empty;
    public string UserMessage { get; set; } = string.Empty;
    public string ModelId { get; set; } = string.Empty;
    public string Token { get; set; } = string.Empty;
    public string ServerEndpoint { get; set; } = string.Empty;
    /// <summary>URLs абсолютно всех MCP endpoint'ов</summary>
    public string[] McpEndpoints { get; set; } = Array.Empty<string>();
    /// <summary>
    /// Temperature and MaxTokens stay 0 when not supplied, since no default is applied here.
    /// </summary>
    public double Temperature { get; set; }
    public int MaxTokens { get; set; }
    /// <summary>Optional conversation history to seed into new sessions (from C# daemon restore).</summary>
    public SeedMessageDto[] SeedMessages { get; set; }
}

public class SeedMessageDto
{
    /// <summary>"user" or "assistant"</summary>
    public string Role { get; set; } = string.Empty;
    public string Content { get; set; } = string.Empty;
}
