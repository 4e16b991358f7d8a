using ModelContextProtocol.Client;
using Microsoft.Extensions.Logging;
using Microsoft.SemanticKernel;
using CyneRex.AI.Orchestrator.Infrastructure.Interfaces;

namespace CyneRex.AI.Orchestrator.Infrastructure;

/// <summary>
/// Connects to endpoints in order and imports each one's tools as plugin McpTools{index}. The
/// returned clients belong to the caller, who must dispose them.
/// </summary>
internal class McpToolsLoader : IMcpToolsLoader
{
    /// <summary>
    /// Bounds only the connect handshake. ListToolsAsync uses the caller's ct alone.
    /// </summary>
    private static readonly TimeSpan McpConnectTimeout = TimeSpan.FromSeconds(30);

    private readonly ILoggerFactory _loggerFactory;
    private readonly ILogger<McpToolsLoader> _logger;

    public McpToolsLoader(ILoggerFactory? loggerFactory = null)
    {
        _loggerFactory = loggerFactory ?? Microsoft.Extensions.Logging.Abstractions.NullLoggerFactory.Instance;
        _logger = _loggerFactory.CreateLogger<McpToolsLoader>();
    }

    public async Task<IReadOnlyList<IMcpClient>> LoadAsync(
        Kernel kernel,
        IEnumerable<string> mcpEndpoints,
        CancellationToken ct)
    {
        var clients = new List<IMcpClient>();
        try
        {
            int index = 0;
            foreach (var endpoint in mcpEndpoints)
            {
                _logger.LogInformation("Connecting to MCP endpoint {Index}: {Endpoint}", index, endpoint);

                // A malformed or relative endpoint makes new Uri throw. That lands in the catch,
                // which disposes the clients already connected.
                var transport = new SseClientTransport(new SseClientTransportOptions
                {
                    Endpoint = new Uri(endpoint),
                    TransportMode = HttpTransportMode.StreamableHttp,
                });

                using var connectCts = CancellationTokenSource.CreateLinkedTokenSource(ct);
                connectCts.CancelAfter(McpConnectTimeout);
                var client = await McpClientFactory.CreateAsync(transport, loggerFactory: _loggerFactory, cancellationToken: connectCts.Token).ConfigureAwait(false);
                // Added before listing tools, so a failing ListToolsAsync still gets this client
                // disposed in the catch.
                clients.Add(client);

                var tools = await client.ListToolsAsync(cancellationToken: ct).ConfigureAwait(false);
                _logger.LogInformation("MCP endpoint {Index} ({Endpoint}): loaded {ToolCount} tools", index, endpoint, tools.Count);

                if (tools.Count > 0)
                {
                    // Names come from the endpoint position. The index also advances for endpoints
                    // with no tools, so names can skip, e.g. McpTools0, McpTools2.
                    kernel.ImportPluginFromFunctions($"McpTools{index}", tools.Select(t => t.AsKernelFunction()));
                }

                index++;
            }
        }
        catch (Exception ex)
        {
            // Dispose any clients already connected before failing
            _logger.LogError(ex, "Failed to load MCP tools, disposing {Count} already connected clients", clients.Count);
            foreach (var c in clients)
            {
                try { await c.DisposeAsync().ConfigureAwait(false); } catch (Exception disposeEx) { _logger.LogWarning(disposeEx, "Error disposing MCP client during cleanup"); }
            }
            throw;
        }

        return clients;
    }
}
