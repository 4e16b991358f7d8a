using CyneRex.AI.Abstracts.Dtos;

namespace CyneRex.AI.Abstracts.Interfaces;

/// <summary>One LLM provider module: its key, its endpoint and the models it serves.</summary>
public interface IAIService
{
    AgentConfigDto GetAgentConfig();

    Task<IEnumerable<string>> GetModelsAsync(CancellationToken cancellationToken);
}
