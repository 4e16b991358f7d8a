using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Dependencies;
using CyneRex.AI.Application.Services;
using CyneRex.AI.Chat.Api.Controllers;
using CyneRex.AI.Chat.Api.Orchestration;
using CyneRex.AI.Chat.Api.Orchestration.Runtimes;
using CyneRex.AI.Chat.Api.Services;
using CyneRex.AI.Domain.Entities.Chat;
using CyneRex.CommonAiLibrary;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;

// 002's host example: does the web host's part and no more. It builds the Web API configuration with the
// attribute routes, creates AIController from the real classes, and serves it on 127.0.0.1 through
// HttpListener and the in-memory System.Web.Http.HttpServer. Usage: ChatApiHost.exe [settings.json]
// (default: appsettings.json beside the program; relative folders are taken from the settings file's folder).
internal static class Program
{
    private static void Main(string[] args)
    {
        var settingsFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json");
        using (var host = ChatApiServer.Start(settingsFile))
        {
            Console.WriteLine("Chat API listening on " + host.Url);
            new ManualResetEvent(false).WaitOne();
        }
    }
}

/// <summary>The host's settings file.</summary>
public sealed class HostSettings
{
    public string Url { get; set; }
    public string AgentHostUrl { get; set; }
    public string AiCubeHostUrl { get; set; }
    public Dictionary<string, string> McpServers { get; set; } = new Dictionary<string, string>();
    public string OptionalRunnerMcpEndpoint { get; set; }
    public string AIServicesFolder { get; set; } = "AIServices";
    public string ChatHistoryFolder { get; set; } = "ChatHistory";
    public ChatConfiguration Chat { get; set; } = new ChatConfiguration();
    public ChatUsageReporterOptions AiChatLogging { get; set; } = new ChatUsageReporterOptions();
}

/// <summary>The chat API served on the settings' Url until disposed.</summary>
public sealed class ChatApiServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly HttpMessageInvoker _invoker;
    private readonly ChatUsageReporter _reporter;

    public string Url { get; }

    private ChatApiServer(HostSettings settings, string baseFolder)
    {
        Url = settings.Url;
        var mcpServers = settings.McpServers.Values.Select(u => new Uri(u)).ToArray();
        var runner = string.IsNullOrEmpty(settings.OptionalRunnerMcpEndpoint) ? null : new Uri(settings.OptionalRunnerMcpEndpoint);
        var agentHost = new Uri(settings.AgentHostUrl);
        var router = new ExecutionRouter(
            new AssistantRuntime(agentHost, mcpServers) { OptionalRunnerMcpEndpoint = runner },
            new AgentRuntime(agentHost, mcpServers) { OptionalRunnerMcpEndpoint = runner },
            new AiCubeRuntime(new Uri(settings.AiCubeHostUrl), mcpServers) { OptionalRunnerMcpEndpoint = runner });

        var tools = new ToolManagementService(settings.McpServers);
        var configuration = new ChatConfigurationService(settings.Chat);
        var services = new AIServiceManager(Path.Combine(baseFolder, settings.AIServicesFolder));
        var sessions = new ChatSessionService();
        var history = new ChatHistoryStore(Path.Combine(baseFolder, settings.ChatHistoryFolder));
        var project = new ChatProjectProvider();
        _reporter = new ChatUsageReporter(Options.Create(settings.AiChatLogging), NullLogger<ChatUsageReporter>.Instance);

        var config = new HttpConfiguration();
        config.MapHttpAttributeRoutes();
        config.DependencyResolver = new ControllerResolver(
            () => new AIController(tools, configuration, services, router, sessions, history, project, _reporter));
        config.EnsureInitialized();
        _invoker = new HttpMessageInvoker(new HttpServer(config));

        _listener.Prefixes.Add(settings.Url);
        _listener.Start();
        Task.Run(ListenAsync);
    }

    public static ChatApiServer Start(string settingsFile)
    {
        var settings = JsonSerializer.Deserialize<HostSettings>(File.ReadAllText(settingsFile),
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        return new ChatApiServer(settings, Path.GetDirectoryName(Path.GetFullPath(settingsFile)));
    }

    private async Task ListenAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync().ConfigureAwait(false); }
            catch (Exception) { return; }
            _ = ServeAsync(context);
        }
    }

    // Hands one HttpListener request to Web API and copies its answer back, streamed as it is written.
    private async Task ServeAsync(HttpListenerContext context)
    {
        try
        {
            using (var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url))
            {
                request.Content = new StreamContent(context.Request.InputStream);
                foreach (var name in context.Request.Headers.AllKeys)
                {
                    var values = context.Request.Headers.GetValues(name);
                    if (!request.Headers.TryAddWithoutValidation(name, values))
                        request.Content.Headers.TryAddWithoutValidation(name, values);
                }

                using (var response = await _invoker.SendAsync(request, CancellationToken.None).ConfigureAwait(false))
                {
                    context.Response.StatusCode = (int)response.StatusCode;
                    foreach (var header in response.Headers.Where(h => h.Key != "Transfer-Encoding"))
                        context.Response.Headers[header.Key] = string.Join(", ", header.Value);
                    if (response.Content != null)
                    {
                        context.Response.ContentType = response.Content.Headers.ContentType?.ToString();
                        context.Response.SendChunked = true;
                        await response.Content.CopyToAsync(context.Response.OutputStream).ConfigureAwait(false);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex);
        }
        finally
        {
            try { context.Response.Close(); } catch (Exception) { }
        }
    }

    public void Dispose()
    {
        _listener.Close();
        _invoker.Dispose();
        _reporter.Dispose();
    }

    /// <summary>Creates AIController for Web API; no other service is resolved here.</summary>
    private sealed class ControllerResolver : IDependencyResolver
    {
        private readonly Func<AIController> _createController;

        public ControllerResolver(Func<AIController> createController) => _createController = createController;

        public object GetService(Type serviceType) => serviceType == typeof(AIController) ? _createController() : null;

        public IEnumerable<object> GetServices(Type serviceType) => Enumerable.Empty<object>();

        public IDependencyScope BeginScope() => this;

        public void Dispose() { }
    }
}
