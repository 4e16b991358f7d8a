/*
 * Exposes one MCP tool that returns the current screen's raw XML page source from the Android
 * service, logged and timed through BaseTools.InvokeAsync.
 */
using ModelContextProtocol.Server;
using Microsoft.Extensions.Logging;
using System.ComponentModel;
using CyneRex.AI.MCP.Android.Abstractions.Interfaces;
using CyneRex.AI.MCP.Android.McpTools.Abstraction;

namespace CyneRex.AI.MCP.Android.McpTools;

public class AppiumTools(IAndroidService androidService, ILogger<AppiumTools> logger) : BaseTools(androidService, logger)
{
    [McpServerTool(Name = nameof(GetRawSource)), Description("Gets raw XML source of the current screen (Appium page source).")]
    public Task<string> GetRawSource() => InvokeAsync(
        nameof(GetRawSource),
        () => _androidService.GetRawSourceAsync());
}
