/*
 * Newtonsoft.Json request body that maps the API key, events and options to the JSON keys api_key,
 * events and options.
 */
using Newtonsoft.Json;

internal sealed class UploadRequest
{
    [JsonProperty("api_key")]
    public string ApiKey { get; set; } = null!;

    [JsonProperty("events")]
    public IReadOnlyList<AmplitudeEvent> Events { get; set; } = null!;

    [JsonProperty("options")]
    public object Options { get; set; } = null!;
}
