using Newtonsoft.Json;

// One event of an Amplitude upload (HTTP API v2).
internal sealed class AmplitudeEvent
{
    [JsonProperty("event_type")]
    public string EventType { get; set; } = null!;

    [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
    public string? UserId { get; set; }

    [JsonProperty("device_id")]
    public string DeviceId { get; set; } = null!;

    [JsonProperty("time")]
    public long Time { get; set; }

    [JsonProperty("event_properties")]
    public IReadOnlyDictionary<string, object> EventProperties { get; set; } = null!;
}
