using System.Text;
using System.Text.Json;
using CyneRex.AI.MCP.Android.Abstractions.DTOs;
using CyneRex.AI.MCP.Android.Abstractions.Interfaces;

namespace CyneRex.AI.MCP.Android.Services;

/// <summary>
/// HTTP client for ManagementServerService. Sends POST requests with JSON body
/// and unwraps the envelope AndroidApiResponse[T] into T / exceptions.
/// </summary>
public class HttpAndroidServiceClient : IAndroidService
{
    /// <summary>
    /// Matches property names regardless of case, for both the envelope and the result.
    /// </summary>
    private static readonly JsonSerializerOptions _jsonOptions = new()
    {
        PropertyNameCaseInsensitive = true
    };

    private readonly HttpClient _httpClient;

    public HttpAndroidServiceClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    /// <summary>
    /// Performs POST request to the service, deserializes envelope AndroidApiResponse[T]
    /// and returns T. Throws exception if Success=false.
    /// </summary>
    private async Task<T?> PostAsync<T>(string path, AndroidApiRequest? request = null)
    {
        // Even with no request, an empty AndroidApiRequest is serialized so every endpoint gets a
        // JSON body.
        var json = JsonSerializer.Serialize(request ?? new AndroidApiRequest());
        using var content = new StringContent(json, Encoding.UTF8, "application/json");

        // Success is judged from the envelope, not the HTTP status code.
        using var httpResponse = await _httpClient.PostAsync(path, content);

        var responseBody = await httpResponse.Content.ReadAsStringAsync();
        // Result is kept as a JsonElement so the envelope can be read before T is applied. A body
        // that is not JSON throws JsonException here.
        var envelope = JsonSerializer.Deserialize<AndroidApiResponse<JsonElement>>(responseBody, _jsonOptions);

        // A body of literal null, or Success=false, throws with the service's error text or a
        // generic message.
        if (envelope is null || !envelope.Success)
            throw new InvalidOperationException(
                envelope?.Error ?? "Unknown error from android service.");

        // A missing or null result gives default(T): null for DTOs and strings, false for bool.
        if (envelope.Result.ValueKind is JsonValueKind.Undefined or JsonValueKind.Null)
            return default;

        return JsonSerializer.Deserialize<T>(envelope.Result, _jsonOptions);
    }

    /// <summary>
    /// Brings the appium + emulator stack up so the device can be inspected.
    /// Idempotent: no-op if the device is already running. Returns the running state.
    /// </summary>
    public Task<bool> StartDeviceAsync() => PostAsync<bool>("/api/android/start");

    /// <summary>
    /// Gets metadata about the device: id, name, title, running state.
    /// </summary>
    public Task<MetadataDto?> GetMetadataAsync() => PostAsync<MetadataDto>("/api/android/metadata", new AndroidApiRequest());

    /// <summary>
    /// Gets the real screen resolution of the device in pixels (width, height) — the
    /// coordinate space of coordinate-based gestures (Touch, Swipe, PixelClick).
    /// </summary>
    public Task<ScreenSizeDto?> GetScreenSizeAsync() => PostAsync<ScreenSizeDto>("/api/android/screen/size");

    /// <summary>
    /// Gets raw XML source of the current screen (Appium page source).
    /// </summary>
    public Task<string> GetRawSourceAsync() => PostAsync<string>("/api/android/rawsource")!;

    /// <summary>
    /// Gets information about applications installed (packages, activities, labels, versions,
    /// system flag).
    /// </summary>
    public Task<string> GetApplicationsInfoAsync() => PostAsync<string>("/api/android/apps/info")!;
}
