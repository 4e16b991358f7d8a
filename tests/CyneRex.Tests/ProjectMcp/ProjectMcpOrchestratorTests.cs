using System.Net.Http.Json;
using System.Text.Json;
using CyneRex.Tests.AndroidMcp;
using CyneRex.Tests.Orchestrator;
using Xunit;

namespace CyneRex.Tests.ProjectMcp;

public class ProjectMcpOrchestratorTests
{
    private static async Task<string> ReplyAsync(OrchestratorFixture orchestrator, string session, string message, params string[] mcpEndpoints)
    {
        var response = await orchestrator.PostAsync("/agent/chat", orchestrator.Request(session, message, mcpEndpoints: mcpEndpoints));
        var body = await response.Content.ReadFromJsonAsync<JsonElement>();
        Assert.True(body.GetProperty("success").GetBoolean(), body.ToString());
        return body.GetProperty("reply").GetString();
    }

    [Fact]
    public async Task A_tool_call_of_the_model_reaches_the_project_and_its_result_comes_back()
    {
        using var project = new ProjectMcpFixture();
        using var orchestrator = new OrchestratorFixture();
        var added = await project.OkAsync("AddAction", new { creationTag = "action|Logic|Pause", parameters = "{\"PauseType\":\"Constant\",\"Period\":\"1\"}" });

        // The LLM stand-in calls the offered tool that the message names; its result comes back in the reply.
        var reply = await ReplyAsync(orchestrator, Guid.NewGuid().ToString("N"), "Call GetProjectStructure {}", project.Mcp.BaseUrl);

        Assert.StartsWith("McpTools0-GetProjectStructure returned:", reply);
        Assert.Contains(added.GetProperty("actionId").GetString(), reply);
    }

    [Fact]
    public async Task The_orchestrator_loads_the_tools_of_both_mcp_servers()
    {
        using var project = new ProjectMcpFixture();
        using var android = new AndroidMcpFixture();
        using var orchestrator = new OrchestratorFixture();
        var session = Guid.NewGuid().ToString("N");

        var fromProject = await ReplyAsync(orchestrator, session, "Call GetProductVersion {}", project.Mcp.BaseUrl, android.Mcp.BaseUrl);
        var fromAndroid = await ReplyAsync(orchestrator, session, "Call GetMetadata {}", project.Mcp.BaseUrl, android.Mcp.BaseUrl);

        Assert.StartsWith("McpTools0-GetProductVersion returned:", fromProject);
        Assert.Contains("7.8.2.0", fromProject);
        Assert.StartsWith("McpTools1-GetMetadata returned:", fromAndroid);
    }
}
