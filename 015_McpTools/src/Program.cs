/*
 * Hosts an MCP server over HTTP whose tools forward their calls to a remote management service.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using ModelContextProtocol.AspNetCore;
using CyneRex.AI.MCP.Android.Abstractions.Interfaces;
using CyneRex.AI.MCP.Android.McpTools;
using CyneRex.AI.MCP.Android.Services;

var builder = WebApplication.CreateBuilder(args);

// URL ManagementServerService
var mcpServiceBaseUrl = builder.Configuration["McpService:BaseUrl"]
    ?? "http://localhost:7901";

// One shared HttpClient with a 120-second timeout; the base address defaults to localhost port
// 7901.
builder.Services.AddSingleton(_ => new HttpClient
{
    BaseAddress = new Uri(mcpServiceBaseUrl),
    Timeout = TimeSpan.FromSeconds(120)
});

builder.Services.AddSingleton<IAndroidService, HttpAndroidServiceClient>();

builder.Services
    .AddMcpServer()
    .WithHttpTransport()
    .WithTools<InstanceTools>()
    .WithTools<AppiumTools>()
    .WithTools<AppTools>();

var app = builder.Build();

// Maps the MCP endpoints before Run starts the server.
app.MapMcp();
app.Run();
