using CyneRex.Tests.Support;
using ModelContextProtocol.Client;

namespace CyneRex.Tests.AndroidMcp;

/// <summary>The Android management stand-in and the Android MCP server (015) pointed at it, with an MCP client.</summary>
public sealed class AndroidMcpFixture : IDisposable
{
    public ServerProcess Management { get; }
    public ServerProcess Mcp { get; }
    private IMcpClient _client;

    public AndroidMcpFixture()
    {
        Management = ServerProcess.Start(ServerProcess.Dll("stubs/ManagementServer", "ManagementServer"), "--urls", "http://127.0.0.1:{port}");
        Mcp = ServerProcess.Start(ServerProcess.Dll("015_McpTools", "CyneRex.AI.MCP.Android"),
            "--urls", "http://127.0.0.1:{port}", "--McpService:BaseUrl=" + Management.BaseUrl);
    }

    public async Task<IMcpClient> ClientAsync() => _client ??= await McpClientFactory.CreateAsync(new SseClientTransport(new SseClientTransportOptions
    {
        Endpoint = new Uri(Mcp.BaseUrl),
        TransportMode = HttpTransportMode.StreamableHttp,
    }));

    /// <summary>Calls a tool and returns its text and whether it answered with an error.</summary>
    public async Task<(string Text, bool IsError)> CallAsync(string tool)
    {
        var response = await (await ClientAsync()).CallToolAsync(tool, new Dictionary<string, object>());
        return (string.Concat(response.Content.Select(c => c.Text)), response.IsError);
    }

    public void Dispose()
    {
        _client?.DisposeAsync().AsTask().Wait();
        Mcp.Dispose();
        Management.Dispose();
    }
}
