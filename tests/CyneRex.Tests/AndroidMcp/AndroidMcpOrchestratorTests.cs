using System.Net.Http.Json;
using System.Text.Json;
using CyneRex.Tests.Orchestrator;
using Xunit;

namespace CyneRex.Tests.AndroidMcp;

public class AndroidMcpOrchestratorTests
{
    [Fact]
    public async Task The_orchestrator_loads_the_android_tools_and_returns_a_tool_result()
    {
        using var android = new AndroidMcpFixture();
        using var orchestrator = new OrchestratorFixture();

        // The LLM stand-in calls the offered tool that the message names; its result comes back in the reply.
        var response = await orchestrator.PostAsync("/agent/chat",
            orchestrator.Request(Guid.NewGuid().ToString("N"), "Call GetMetadata {}", mcpEndpoints: new[] { android.Mcp.BaseUrl }));
        var body = await response.Content.ReadFromJsonAsync<JsonElement>();

        Assert.True(body.GetProperty("success").GetBoolean(), body.ToString());
        var reply = body.GetProperty("reply").GetString();
        Assert.StartsWith("McpTools0-GetMetadata returned:", reply);
        Assert.Contains("Pixel 7 (Android 14)", reply);
    }
}
