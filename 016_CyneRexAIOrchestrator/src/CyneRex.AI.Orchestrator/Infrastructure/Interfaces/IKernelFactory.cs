/*
 * Declares contracts, with no implementation here, for building Semantic Kernel instances per
 * model and per session, and for loading tools from MCP endpoints into a kernel, returning the
 * connected clients.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.SemanticKernel;
using ModelContextProtocol.Client;

namespace CyneRex.AI.Orchestrator.Infrastructure.Interfaces;

public interface IKernelFactory
{
    Kernel Build(string modelId, string token, string serverEndpoint);

    Task<SessionKernelInfo> GetOrRebuildKernelAsync(
        string sessionId, string modelId, string token, string serverEndpoint);

    Task DisposeSessionAsync(string sessionId);
}

public interface IMcpToolsLoader
{
    Task<IReadOnlyList<IMcpClient>> LoadAsync(Kernel kernel, IEnumerable<string> mcpEndpoints, CancellationToken ct);
}
