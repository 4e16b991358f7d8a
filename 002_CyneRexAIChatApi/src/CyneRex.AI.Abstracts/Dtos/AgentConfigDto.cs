namespace CyneRex.AI.Abstracts.Dtos;

/// <summary>What an agent host needs to reach a service's LLM: its key and endpoint.</summary>
public sealed class AgentConfigDto
{
    public string Token { get; set; }

    public string ServerEndpoint { get; set; }
}
