using CyneRex.AI.MCP.Android.Abstractions.DTOs;

namespace CyneRex.AI.MCP.Android.Abstractions.Interfaces;

/// <summary>
/// The Android management service as the MCP tools see it.
/// </summary>
public interface IAndroidService
{
    Task<bool> StartDeviceAsync();
    Task<MetadataDto?> GetMetadataAsync();
    Task<ScreenSizeDto?> GetScreenSizeAsync();
    Task<string> GetRawSourceAsync();
    Task<string> GetApplicationsInfoAsync();
}
