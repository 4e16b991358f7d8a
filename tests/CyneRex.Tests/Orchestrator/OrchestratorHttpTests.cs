using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using CyneRex.Tests.AndroidMcp;
using CyneRex.Tests.Support;
using Xunit;

namespace CyneRex.Tests.Orchestrator;

public class OrchestratorHttpTests(OrchestratorFixture fx) : IClassFixture<OrchestratorFixture>
{
    [Theory]
    [InlineData("/agent/chat")]
    [InlineData("/assistant/chat")]
    public async Task Chat_answers_with_the_llm_reply_and_keeps_the_history(string path)
    {
        var session = Guid.NewGuid().ToString("N");
        var response = await fx.PostAsync(path, fx.Request(session, "hello orchestrator"));
        var body = await response.Content.ReadFromJsonAsync<JsonElement>();

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.True(body.GetProperty("success").GetBoolean());
        Assert.Equal("You said: hello orchestrator", body.GetProperty("reply").GetString());

        // The session's event log holds the request and the reply under the session's name.
        var log = await File.ReadAllTextAsync(Path.Combine(fx.LogDir, session + ".log"));
        Assert.Contains($"chat_request  session={session}", log);
        Assert.Contains("reply: You said: hello orchestrator", log);
    }

    [Theory]
    [InlineData("/agent/chat/stream")]
    [InlineData("/assistant/chat/stream")]
    public async Task Stream_sends_progress_lines_then_one_final_line(string path)
    {
        var session = Guid.NewGuid().ToString("N");
        var lines = await fx.StreamAsync(path, fx.Request(session, "stream me"));

        Assert.All(lines[..^1], l => Assert.Equal("progress", l.GetProperty("type").GetString()));
        Assert.Contains(lines, l => l.GetProperty("stage").GetString() == "usage" && l.GetProperty("totalTokens").GetInt64() > 0);
        var final = lines[^1];
        Assert.Equal("final", final.GetProperty("type").GetString());
        Assert.Equal("You said: stream me", final.GetProperty("message").GetString());
        Assert.Equal(session, final.GetProperty("sessionId").GetString());
    }

    [Fact]
    public async Task Stream_ends_with_an_error_line_when_the_llm_fails()
    {
        var lines = await fx.StreamAsync("/agent/chat/stream", fx.Request(Guid.NewGuid().ToString("N"), "hi", model: "no-such-model"));

        var last = lines[^1];
        Assert.Equal("error", last.GetProperty("type").GetString());
        Assert.Contains("no-such-model", last.GetProperty("message").GetString());
        Assert.DoesNotContain(lines, l => l.GetProperty("type").GetString() == "final");
    }

    [Fact]
    public async Task Non_stream_chat_reports_the_llm_failure()
    {
        var session = Guid.NewGuid().ToString("N");
        var response = await fx.PostAsync("/agent/chat", fx.Request(session, "hi there", model: "no-such-model"));
        var body = await response.Content.ReadFromJsonAsync<JsonElement>();

        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.False(body.GetProperty("success").GetBoolean());

        // The failed turn leaves nothing in the session's history: its next turn sends as much as a new session's.
        var next = await fx.StreamAsync("/agent/chat/stream", fx.Request(session, "and now?"));
        var fresh = await fx.StreamAsync("/agent/chat/stream", fx.Request(Guid.NewGuid().ToString("N"), "and now?"));
        Assert.Equal(InputTokens(fresh), InputTokens(next));
    }

    [Fact]
    public async Task Seed_messages_start_a_new_session_history()
    {
        var session = Guid.NewGuid().ToString("N");
        var request = new
        {
            sessionId = session, userMessage = "and now?", modelId = "stub-model", token = "t", serverEndpoint = fx.Llm.BaseUrl,
            seedMessages = new[] { new { role = "user", content = "one two three four five six seven eight nine ten" }, new { role = "assistant", content = "ok" } },
        };
        var seeded = await fx.StreamAsync("/agent/chat/stream", request);
        var plain = await fx.StreamAsync("/agent/chat/stream", fx.Request(Guid.NewGuid().ToString("N"), "and now?"));

        Assert.Equal(InputTokens(plain) + 11, InputTokens(seeded));
    }

    private static long InputTokens(List<JsonElement> lines) =>
        lines.Single(l => l.GetProperty("stage").GetString() == "usage").GetProperty("inputTokens").GetInt64();

    [Fact]
    public async Task A_turn_whose_mcp_server_is_down_leaves_the_next_turn_working()
    {
        using var android = new AndroidMcpFixture();
        var session = Guid.NewGuid().ToString("N");
        var down = $"http://127.0.0.1:{ServerProcess.FreePort()}";

        var failed = await fx.PostAsync("/agent/chat", fx.Request(session, "StartDevice please", mcpEndpoints: [android.Mcp.BaseUrl, down]));
        var next = await fx.PostAsync("/agent/chat", fx.Request(session, "StartDevice please", mcpEndpoints: [android.Mcp.BaseUrl]));
        var body = await next.Content.ReadFromJsonAsync<JsonElement>();

        Assert.Equal(HttpStatusCode.InternalServerError, failed.StatusCode);
        Assert.True(body.GetProperty("success").GetBoolean(), body.ToString());
        Assert.StartsWith("McpTools0-StartDevice returned:", body.GetProperty("reply").GetString());
    }

    [Fact]
    public async Task Cancel_stops_a_running_turn()
    {
        // An LLM endpoint that takes the request and never answers keeps the turn running.
        var port = ServerProcess.FreePort();
        using var silentLlm = new HttpListener();
        silentLlm.Prefixes.Add($"http://127.0.0.1:{port}/");
        silentLlm.Start();
        var session = Guid.NewGuid().ToString("N");

        var turn = fx.PostAsync("/agent/chat", fx.Request(session, "take your time", endpoint: $"http://127.0.0.1:{port}"));
        await silentLlm.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(30));
        var cancel = await fx.PostAsync("/cancel", new { sessionId = session });
        var response = await turn.WaitAsync(TimeSpan.FromSeconds(30));

        Assert.Equal(HttpStatusCode.OK, cancel.StatusCode);
        Assert.Equal(499, (int)response.StatusCode);
    }

    [Theory]
    [InlineData("POST", "/agent")]
    [InlineData("POST", "/unknown/chat")]
    [InlineData("GET", "/agent/chat")]
    [InlineData("PUT", "/cancel")]
    public async Task Other_routes_and_methods_answer_404(string method, string path)
    {
        var response = await fx.Http.SendAsync(new HttpRequestMessage(new HttpMethod(method), fx.Orchestrator.BaseUrl + path) { Content = new StringContent("{}") });

        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
    }

    [Fact]
    public async Task No_log_option_writes_no_event_log()
    {
        var logDir = Path.Combine(Path.GetTempPath(), "orc-nolog-" + Guid.NewGuid().ToString("N"));
        using var orchestrator = OrchestratorFixture.StartOrchestrator("--port={port}", "--log-dir=" + logDir, "--no-log");

        var response = await OrchestratorFixture.PostAsync(fx.Http, orchestrator.BaseUrl + "/agent/chat", fx.Request("nolog", "quiet"));

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.False(Directory.Exists(logDir));
    }
}
