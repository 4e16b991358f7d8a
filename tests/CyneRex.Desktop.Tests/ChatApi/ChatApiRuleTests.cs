using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using CyneRex.AI.Abstracts.Enums;
using CyneRex.AI.Chat.Api.Helpers;
using CyneRex.AI.Chat.Api.Orchestration;
using CyneRex.AI.Chat.Api.Orchestration.Models;
using CyneRex.AI.Chat.Api.Orchestration.Runtimes;
using Xunit;

namespace CyneRex.Desktop.Tests.ChatApi
{
    // Run alone: the resolver's probe gives a listener only 300 ms, which other tests' process starts can take.
    [CollectionDefinition(nameof(ChatApiRuleTests), DisableParallelization = true)]
    [Collection(nameof(ChatApiRuleTests))]
    public class ChatApiRuleTests
    {
        [Fact]
        public void Optional_runner_endpoint_is_sent_only_while_something_listens_on_it()
        {
            var alwaysOn = new[] { "http://127.0.0.1:6117/", "http://127.0.0.1:6118/" };
            var listener = new TcpListener(IPAddress.Loopback, DotnetProgram.FreePort());
            var runner = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";

            Assert.Equal(alwaysOn, McpEndpointResolver.Resolve(alwaysOn, null));
            Assert.Equal(alwaysOn, McpEndpointResolver.Resolve(alwaysOn, runner));
            listener.Start();
            try
            {
                Assert.Equal(alwaysOn.Concat(new[] { runner }), McpEndpointResolver.Resolve(alwaysOn, runner));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Theory]
        [InlineData(ChatModeKind.Agent, "agent/chat")]
        [InlineData(ChatModeKind.Assistant, "assistant/chat")]
        [InlineData(ChatModeKind.ZenvalorAvatar, "aicube/chat")]
        public async Task Each_runtime_sends_the_model_and_mcp_endpoints_under_the_names_the_agent_hosts_read(ChatModeKind mode, string path)
        {
            var host = new Uri("http://127.0.0.1:" + DotnetProgram.FreePort() + "/");
            var mcp = new Uri("http://127.0.0.1:6118/");
            var listener = new HttpListener();
            listener.Prefixes.Add(host.ToString());
            listener.Start();
            try
            {
                var router = new ExecutionRouter(new AssistantRuntime(host, mcp), new AgentRuntime(host, mcp), new AiCubeRuntime(host, mcp));
                var reply = router.ExecuteAsync(new AiContext { SessionId = "s1", Model = "m1", Mode = mode }, "hi", CancellationToken.None);

                var context = await listener.GetContextAsync();
                var body = JsonSerializer.Deserialize<JsonElement>(new StreamReader(context.Request.InputStream).ReadToEnd());
                var answer = Encoding.UTF8.GetBytes("{\"reply\":\"ok\",\"success\":true}");
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();

                Assert.Equal("ok", await reply);
                Assert.Equal("/" + path, context.Request.Url.AbsolutePath);
                Assert.Equal("m1", body.GetProperty("modelId").GetString());
                Assert.Equal(new[] { mcp.ToString() }, body.GetProperty("mcpEndpoints").EnumerateArray().Select(e => e.GetString()));
            }
            finally
            {
                listener.Close();
            }
        }

        // Expected: the merged ids in order, "*" marking a user-added model.
        [Theory]
        [InlineData("gpt-4o,GPT-mini", "", "gpt-4o", "gpt-4o GPT-mini")]
        [InlineData("gpt-4o,GPT-mini", "gpt-mini,mine,gpt-4o,MINE, ,old", "gpt-4o,old", "gpt-4o GPT-mini* mine* old")]
        public void Merged_models_keep_the_providers_casing_and_flag_only_saved_non_factory_ones(
            string api, string saved, string factory, string expected)
        {
            string[] List(string s) => s.Split(',').Where(m => m.Length > 0).ToArray();

            var merged = ModelListMerger.MergeModelLists(List(api), List(saved), List(factory));

            Assert.Equal(expected, string.Join(" ", merged.Select(m => m.Id + (m.IsUserAdded ? "*" : ""))));
        }
    }
}
