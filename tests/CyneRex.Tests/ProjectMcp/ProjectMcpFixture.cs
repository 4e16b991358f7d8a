using System.Text.Json;
using CyneRex.Tests.Support;
using ModelContextProtocol.Client;
using Xunit;

namespace CyneRex.Tests.ProjectMcp;

/// <summary>The ProjectMaker stand-in and the project MCP server (013) pointed at it, with an MCP client.</summary>
public sealed class ProjectMcpFixture : IDisposable
{
    public ServerProcess Maker { get; }
    public ServerProcess Mcp { get; }
    private IMcpClient _client;

    public ProjectMcpFixture() : this(Array.Empty<string>()) { }

    /// <param name="makerSettings">Settings of the stand-in, e.g. "--ProductVariant=ZenvalorDroid".</param>
    internal ProjectMcpFixture(params string[] makerSettings)
    {
        Maker = ServerProcess.Start(ServerProcess.Dll("stubs/ProjectMakerHost", "ProjectMakerHost"),
            new[] { "--urls", "http://127.0.0.1:{port}" }.Concat(makerSettings).ToArray());
        Mcp = ServerProcess.Start(ServerProcess.Dll("013_CyneRexAIMCPProject", "CyneRex.AI.MCP.Project"),
            "--urls", "http://127.0.0.1:{port}", $"--NeuroBot:BaseUrl={Maker.BaseUrl}/api/neurobot");
    }

    public async Task<IMcpClient> ClientAsync() => _client ??= await McpClientFactory.CreateAsync(new SseClientTransport(new SseClientTransportOptions
    {
        Endpoint = new Uri(Mcp.BaseUrl),
        TransportMode = HttpTransportMode.StreamableHttp,
    }));

    /// <summary>Calls a tool with the properties of <paramref name="args"/> and returns its answer {success, error, body}.</summary>
    public async Task<JsonElement> CallAsync(string tool, object args = null)
    {
        var arguments = args == null
            ? new Dictionary<string, object>()
            : JsonSerializer.SerializeToElement(args).EnumerateObject().ToDictionary(p => p.Name, p => (object)p.Value);
        var response = await (await ClientAsync()).CallToolAsync(tool, arguments);
        var text = string.Concat(response.Content.Select(c => c.Text));
        Assert.False(response.IsError, text);
        return JsonDocument.Parse(text).RootElement;
    }

    /// <summary>Calls a tool that must succeed and returns its body.</summary>
    public async Task<JsonElement> OkAsync(string tool, object args = null)
    {
        var answer = await CallAsync(tool, args);
        Assert.True(answer.GetProperty("success").GetBoolean(), answer.ToString());
        return answer.TryGetProperty("body", out var body) ? body : default;
    }

    /// <summary>Calls a tool that must refuse and returns its error message.</summary>
    public async Task<string> FailAsync(string tool, object args = null)
    {
        var answer = await CallAsync(tool, args);
        Assert.False(answer.GetProperty("success").GetBoolean(), answer.ToString());
        return answer.GetProperty("error").GetString();
    }

    public void Dispose()
    {
        _client?.DisposeAsync().AsTask().Wait();
        Mcp.Dispose();
        Maker.Dispose();
    }
}
