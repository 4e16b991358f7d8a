using CyneRex.AI.Orchestrator.Configuration;
using CyneRex.AI.Orchestrator.Infrastructure;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.SemanticKernel;
using Microsoft.SemanticKernel.ChatCompletion;
using Xunit;

namespace CyneRex.Tests.Orchestrator;

public class OrchestratorRuleTests
{
    private static AutoFunctionInvocationContext Context(Kernel kernel, string functionName, int requestIndex = 0)
    {
        var function = KernelFunctionFactory.CreateFromMethod(() => "tool ran", functionName);
        return new AutoFunctionInvocationContext(kernel, function, new FunctionResult(function), new ChatHistory(), new ChatMessageContent(AuthorRole.Assistant, ""))
        {
            RequestSequenceIndex = requestIndex,
        };
    }

    private static async Task<(bool ran, string result)> RunAsync(IAutoFunctionInvocationFilter filter, AutoFunctionInvocationContext context)
    {
        var ran = false;
        await filter.OnAutoFunctionInvocationAsync(context, c => { ran = true; c.Result = new FunctionResult(c.Function, "tool ran"); return Task.CompletedTask; });
        return (ran, context.Result.ToString());
    }

    [Fact]
    public async Task Read_only_filter_blocks_writing_tools_only_in_read_only_mode()
    {
        var filter = new AssistantReadOnlyFilter(NullLogger.Instance);
        var kernel = new Kernel();

        Assert.True((await RunAsync(filter, Context(kernel, "RemoveAction"))).ran);

        kernel.Data[AssistantReadOnlyFilter.ReadOnlyModeDataKey] = true;
        foreach (var name in new[] { "GetProjectStructure", "FindActions", "ListDevices", "ReadFile", "ParseJson", "RegexMatch" })
            Assert.True((await RunAsync(filter, Context(kernel, name))).ran, name);
        var blocked = await RunAsync(filter, Context(kernel, "RemoveAction"));
        Assert.False(blocked.ran);
        Assert.Contains("not available in read-only Assistant mode", blocked.result);
    }

    [Fact]
    public async Task Iteration_limit_terminates_at_the_last_allowed_request_with_the_fallback_reply()
    {
        var filter = new IterationLimitFilter(3, NullLogger.Instance);
        var kernel = new Kernel();

        var early = Context(kernel, "GetCursor", requestIndex: 1);
        Assert.Equal("tool ran", (await RunAsync(filter, early)).result);
        Assert.False(early.Terminate);
        Assert.False(kernel.Data.ContainsKey("AIOrchestrator.IterationCapHit"));

        var last = Context(kernel, "GetCursor", requestIndex: 2);
        var (ran, result) = await RunAsync(filter, last);
        Assert.True(ran);
        Assert.True(last.Terminate);
        Assert.Equal(true, kernel.Data["AIOrchestrator.IterationCapHit"]);
        Assert.Contains("GetProjectStructure", result);

        kernel.Data["AIOrchestrator.IterationCapFallbackReply"] = "stopped here";
        Assert.Equal("stopped here", (await RunAsync(filter, Context(kernel, "GetCursor", requestIndex: 5))).result);
        Assert.Throws<ArgumentOutOfRangeException>(() => new IterationLimitFilter(0, NullLogger.Instance));
    }

    [Fact]
    public void Event_log_writes_one_file_per_session_and_rotates_it()
    {
        var dir = Directory.CreateTempSubdirectory("evlog").FullName;
        using (var log = new OrchestratorEventLog(new EventLogOptions { Directory = dir, MaxFileSizeMB = 1, MaxFileCount = 2 }))
        {
            log.Log("a/b", new { Timestamp = DateTimeOffset.UtcNow, Type = "tool_call", SessionId = "a/b", Function = "GetCursor" });
            var big = new string('x', 600 * 1024);
            for (var i = 0; i < 5; i++) log.Log("s2", new { type = "chat_reply", reply = big });
        }

        var first = File.ReadAllText(Path.Combine(dir, "a_b.log"));
        Assert.Contains("tool_call  session=a/b", first);
        Assert.Contains("  Function: GetCursor", first);
        Assert.True(File.Exists(Path.Combine(dir, "s2.1.log")));
        Assert.True(File.Exists(Path.Combine(dir, "s2.2.log")));
        Assert.False(File.Exists(Path.Combine(dir, "s2.3.log")));
    }

    [Fact]
    public void Event_log_sweeps_old_files_at_start_and_writes_nothing_when_disabled()
    {
        var dir = Directory.CreateTempSubdirectory("evlog").FullName;
        var old = Path.Combine(dir, "old.log");
        File.WriteAllText(old, "x");
        File.SetLastWriteTimeUtc(old, DateTime.UtcNow.AddDays(-30));
        File.WriteAllText(Path.Combine(dir, "recent.log"), "x");

        using (var log = new OrchestratorEventLog(new EventLogOptions { Directory = dir, RetentionDays = 14 }))
            Assert.True(log.Enabled);
        Assert.False(File.Exists(old));
        Assert.True(File.Exists(Path.Combine(dir, "recent.log")));

        using var disabled = new OrchestratorEventLog(new EventLogOptions { Directory = dir, Enabled = false });
        disabled.Log("off", new { type = "chat_request" });
        Assert.False(File.Exists(Path.Combine(dir, "off.log")));
    }
}
