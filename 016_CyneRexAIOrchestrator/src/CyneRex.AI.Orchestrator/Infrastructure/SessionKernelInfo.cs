using Microsoft.SemanticKernel;
using ModelContextProtocol.Client;

namespace CyneRex.AI.Orchestrator.Infrastructure;

/// <summary>
/// Per-session state captured at session-creation time and cached in
/// <see cref="Models.AIOrchestrator"/>'s session map. One entry per <c>SessionId</c>.
/// </summary>
public sealed class SessionKernelInfo
{
    /// <summary>Per-session Kernel.</summary>
    public required Kernel Kernel { get; init; }

    /// <summary>MCP clients opened for this session.</summary>
    public IReadOnlyList<IMcpClient> McpClients { get; set; }

    /// <summary>Resolved model id.</summary>
    public required string ModelId { get; init; }

    /// <summary>LLM provider endpoint cached at session creation.</summary>
    public required string ServerEndpoint { get; init; }

    /// <summary>API key the kernel was built with.</summary>
    public required string Token { get; init; }

    /// <summary>
    /// Per-session progress-channel slot the kernel filter writes to.
    /// </summary>
    public required ProgressChannelHolder ProgressHolder { get; init; }
}
