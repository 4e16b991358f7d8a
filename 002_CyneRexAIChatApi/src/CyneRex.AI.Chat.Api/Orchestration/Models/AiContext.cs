using CyneRex.AI.Abstracts.Dtos;
using CyneRex.AI.Abstracts.Enums;
using CyneRex.AI.Abstracts.Interfaces;

namespace CyneRex.AI.Chat.Api.Orchestration.Models;

/// <summary>
/// Everything the remote runtimes need to serve one turn: the service module,
/// the resolved model/parameters and the trace identifiers.
/// </summary>
public sealed class AiContext
{
    /// <summary>Service module the request came in through.</summary>
    public IAIService AiModule { get; set; }

    /// <summary>Resolved service module name.</summary>
    public string ServiceName { get; set; }

    /// <summary>
    /// Both runtimes send this to their cancel endpoint, so a cancel must carry the same value as
    /// the chat call it targets.
    /// </summary>
    public string SessionId { get; set; }

    public string Model { get; set; }

    /// <summary>Chat mode of the turn.</summary>
    public ChatModeKind Mode { get; set; }

    /// <summary>
    /// AiCubeRuntime sends Temperature, MaxTokens, MaxSteps, TaskId, UowId and InstanceId.
    /// AssistantRuntime's payload leaves them out.
    /// </summary>
    public double Temperature { get; set; }

    public int MaxTokens { get; set; }

    /// <summary>
    /// Authorization credential, opaque to this layer and forwarded to AgentHost.
    /// </summary>
    public string Token { get; set; }

    public string ServerEndpoint { get; set; }

    public int MaxSteps { get; set; }

    public string TaskId { get; set; }

    public string UowId { get; set; }

    public int InstanceId { get; set; }

    /// <summary>Prior conversation supplied by the client.</summary>
    public List<SeedMessageDto> SeedMessages { get; set; }
}
