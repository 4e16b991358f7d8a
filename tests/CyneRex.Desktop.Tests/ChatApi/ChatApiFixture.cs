using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace CyneRex.Desktop.Tests.ChatApi
{
    /// <summary>
    /// The chat API host example with what it talks to, each on a free 127.0.0.1 port: the LLM stand-in, the
    /// orchestrator (016), the Android MCP server (015) for Agent mode, the AI-cube and usage-statistics stand-ins.
    /// Its settings, AI-service modules and chat history are in a temp folder.
    /// </summary>
    public sealed class ChatApiFixture : IDisposable
    {
        private readonly List<IDisposable> _running = new List<IDisposable>();

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "chatapi-" + Guid.NewGuid().ToString("N"));

        public DotnetProgram Statistics { get; }

        public ChatApiServer Host { get; }

        public HttpClient Http { get; } = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        public ChatApiFixture()
        {
            var llm = Run("stubs/LlmServer", "LlmServer", "--urls http://127.0.0.1:{port}");
            var orchestrator = Run("016_CyneRexAIOrchestrator", "CyneRex.AI.Orchestrator", "--port={port} --no-log");
            var mcp = Run("015_McpTools", "CyneRex.AI.MCP.Android", "--urls http://127.0.0.1:{port}");
            var aiCube = Run("stubs/AiCubeHost", "AiCubeHost", "--urls http://127.0.0.1:{port}");
            Statistics = Run("stubs/StatisticsServer", "StatisticsServer", "--urls http://127.0.0.1:{port}");

            var modules = Directory.CreateDirectory(Path.Combine(Folder, "AIServices")).FullName;
            Write(Path.Combine(modules, "LlmStub.json"), new
            {
                token = "test-token", serverEndpoint = llm.Url, factoryDefaultModels = new[] { "stub-model" }, defaultModels = new[] { "stub-model" },
            });
            Write(Path.Combine(modules, "MyProvider.json"), new { token = "t", serverEndpoint = llm.Url, custom = true });
            var settings = Path.Combine(Folder, "settings.json");
            Write(settings, new
            {
                Url = "http://127.0.0.1:" + DotnetProgram.FreePort() + "/",
                AgentHostUrl = orchestrator.Url,
                AiCubeHostUrl = aiCube.Url,
                McpServers = new { Android = mcp.Url },
                Chat = new { DefaultService = "LlmStub", DefaultModel = "stub-model" },
                AiChatLogging = new { Enabled = true, ServiceUrl = Statistics.Url, AppVersion = "7.0.0", FlushInterval = "00:00:00.200" },
            });
            Host = ChatApiServer.Start(settings);
            _running.Add(Host);
        }

        private DotnetProgram Run(string projectFolder, string assemblyName, string arguments)
        {
            var program = DotnetProgram.Start(projectFolder, assemblyName, arguments);
            _running.Add(program);
            return program;
        }

        private static void Write(string path, object value) => File.WriteAllText(path, JsonSerializer.Serialize(value));

        /// <summary>Sends a request to api/ai/{path} and returns its status and JSON body (default when empty).</summary>
        public async Task<(HttpStatusCode Status, JsonElement Body)> SendAsync(HttpMethod method, string path, object body = null)
        {
            using (var request = new HttpRequestMessage(method, Host.Url + "api/ai/" + path))
            {
                if (method == HttpMethod.Post)
                    request.Content = new StringContent(body == null ? string.Empty : JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
                using (var response = await Http.SendAsync(request))
                {
                    var text = await response.Content.ReadAsStringAsync();
                    return (response.StatusCode, text.Length == 0 ? default : JsonSerializer.Deserialize<JsonElement>(text));
                }
            }
        }

        public Task<(HttpStatusCode Status, JsonElement Body)> ChatAsync(string sessionId, string message, string mode, string service = "LlmStub") =>
            SendAsync(HttpMethod.Post, "chat", new { sessionId, message, mode, service, model = "stub-model" });

        public void Dispose()
        {
            for (var i = _running.Count - 1; i >= 0; i--) _running[i].Dispose();
            Http.Dispose();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
