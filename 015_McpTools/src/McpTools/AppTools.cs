/*
 * Exposes one MCP tool that returns installed-application details as a JSON string from the
 * Android service, logged and timed through BaseTools.InvokeAsync.
 */
using ModelContextProtocol.Server;
using Microsoft.Extensions.Logging;
using System.ComponentModel;
using CyneRex.AI.MCP.Android.Abstractions.Interfaces;
using CyneRex.AI.MCP.Android.McpTools.Abstraction;

namespace CyneRex.AI.MCP.Android.McpTools;

public class AppTools(IAndroidService androidService, ILogger<AppTools> logger) : BaseTools(androidService, logger)
{
    /// <summary>
    /// The logged name is the method name, as registered; no parameters are passed, so none are
    /// logged.
    /// </summary>
    [McpServerTool(Name = nameof(GetApplicationsInfo)), Description("Gets detailed information about all installed applications as a JSON string (package name, launch activity, display name, version, and whether it is a system app).")]
    public Task<string> GetApplicationsInfo() => InvokeAsync(
        nameof(GetApplicationsInfo),
        () => _androidService.GetApplicationsInfoAsync());
}
