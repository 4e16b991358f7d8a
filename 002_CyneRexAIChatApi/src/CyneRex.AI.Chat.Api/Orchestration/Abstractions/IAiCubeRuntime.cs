using CyneRex.AI.Abstracts.Dtos;
using CyneRex.AI.Chat.Api.Orchestration.Models;

namespace CyneRex.AI.Chat.Api.Orchestration.Abstractions;

/// <summary>Serves ZenvalorAvatar-mode turns through the AI-cube host; onChunk, when given, gets its progress.</summary>
public interface IAiCubeRuntime
{
    Task<string> ExecuteAsync(AiContext context, string prompt, Action<AiCubeProgressDto> onChunk, CancellationToken cancellationToken);

    Task CancelAsync(string sessionId, CancellationToken cancellationToken);
}
