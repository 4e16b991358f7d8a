using CyneRex.AI.Chat.Api.Orchestration.Models;

namespace CyneRex.AI.Chat.Api.Orchestration.Abstractions;

/// <summary>Serves Assistant-mode turns through the agent host.</summary>
public interface IAssistantRuntime
{
    Task<string> ExecuteAsync(AiContext context, string prompt, CancellationToken cancellationToken);

    Task StreamAsync(AiContext context, string prompt, Func<string, Task> onLine, CancellationToken cancellationToken);

    Task CancelAsync(string sessionId, CancellationToken cancellationToken);
}
