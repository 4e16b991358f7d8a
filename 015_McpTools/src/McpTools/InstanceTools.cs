/*
 * Exposes three MCP tools for device state: starting the device, reading its metadata and reading
 * its screen size. Each forwards to the matching IAndroidService method through
 * BaseTools.InvokeAsync. The descriptions give the model an order: check isRunning with
 * GetMetadata, call StartDevice if needed, then GetScreenSize.
 */
using ModelContextProtocol.Server;
using Microsoft.Extensions.Logging;
using System.ComponentModel;
using CyneRex.AI.MCP.Android.Abstractions.DTOs;
using CyneRex.AI.MCP.Android.Abstractions.Interfaces;
using CyneRex.AI.MCP.Android.McpTools.Abstraction;

namespace CyneRex.AI.MCP.Android.McpTools;

public class InstanceTools(IAndroidService androidService, ILogger<InstanceTools> logger) : BaseTools(androidService, logger)
{
    /// <summary>
    /// Returns the running state after the call; the description sends user-requested starts to a
    /// separate action.
    /// </summary>
    [McpServerTool(Name = nameof(StartDevice)), Description("Brings the device up so it can be inspected. Idempotent: does nothing if the device is already running. Returns the resulting running state. This is an inspection helper for your own tool calls, not the way to fulfil a user request to start a device — for that build an AvdManager|Start action.")]
    public Task<bool> StartDevice() => InvokeAsync(
        nameof(StartDevice),
        () => _androidService.StartDeviceAsync());

    /// <summary>
    /// May return null, which InvokeAsync passes back unchanged and logs as size 0.
    /// </summary>
    [McpServerTool(Name = nameof(GetMetadata)), Description("Gets information about a device: id, name, title and whether it is running (isRunning).")]
    public Task<MetadataDto?> GetMetadata() => InvokeAsync(
        nameof(GetMetadata),
        () => _androidService.GetMetadataAsync());

    /// <summary>
    /// The returned size is the coordinate space for the touch, swipe and pixel-click gestures
    /// named in the description.
    /// </summary>
    [McpServerTool(Name = nameof(GetScreenSize)), Description("Gets the real screen resolution of the device in pixels (width, height) — the coordinate space of coordinate-based gestures (DroidEmulation|Touch, DroidEmulation|Swipe, DroidEmulation|PixelClick). Use it instead of guessing a resolution or parsing the root node bounds out of GetRawSource. Requires a running device: call StartDevice first if GetMetadata reports isRunning=false.")]
    public Task<ScreenSizeDto?> GetScreenSize() => InvokeAsync(
        nameof(GetScreenSize),
        () => _androidService.GetScreenSizeAsync());
}
