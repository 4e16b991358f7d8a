using CyneRex.OpenMetrics.Amplitude;
using Microsoft.Extensions.Options;

// Uploads a packet of events under the API key of AmplitudeClientOptions.
internal sealed class AmplitudeClient(AmplitudeHttpClient httpClient, IOptions<AmplitudeClientOptions> options)
{
    public Task<bool> Send(IReadOnlyList<AmplitudeEvent> events, CancellationToken cancellationToken)
    {
        return httpClient.Upload(new UploadRequest { ApiKey = options.Value.ApiKey, Events = events }, cancellationToken);
    }
}
