/*
 * Configures and runs an ASP.NET Core host that serves an MCP server over HTTP. It registers seven
 * tool classes, options for the embedded code API resource and for NeuroBot, and the NeuroBot
 * integration and action metadata services, then maps the MCP endpoint.
 */
using ModelContextProtocol.Server;
using CyneRex.AI.MCP.Project.Tools;
using Microsoft.Extensions.Options;
using CyneRex.AI.MCP.Project.Options;
using CyneRex.AI.MCP.Project.Abstractions.Interfaces;
using CyneRex.AI.MCP.Project.Services;
using CyneRex.AI.MCP.Project.Services.Interfaces;

var builder = WebApplication.CreateBuilder(args);
builder.Services
    .AddMcpServer()
    .WithHttpTransport()
    .WithTools<ActionMetadataTools>()
    .WithTools<ProjectTools>()
    .WithTools<CodeApiTools>()
    .WithTools<GoogleSpreadsheetTools>()
    .WithTools<ListTools>()
    .WithTools<TableTools>()
    .WithTools<VariableTools>();

builder.Services.Configure<CodeApiOptions>(options =>
{
    options.EmbeddedResourceName = "CyneRex.AI.MCP.Project.Resources.code-zdroid-api.json";
});

builder.Services.Configure<NeuroBotOptions>(options =>
{
    // Values come from the "NeuroBot" configuration section and are bound when the options are
    // built.
    builder.Configuration.GetSection("NeuroBot").Bind(options);
});

builder.Services.AddSingleton<INeuroBotIntegration, NeuroBotIntegration>();
builder.Services.AddScoped<IActionMetadataService, ActionMetadataService>();

var app = builder.Build();

app.MapMcp();

app.UseHttpsRedirection();

app.Run();
