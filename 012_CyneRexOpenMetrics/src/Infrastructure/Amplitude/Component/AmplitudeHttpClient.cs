using System.Text;
using Newtonsoft.Json;

// Typed client of the Amplitude HTTP API; its BaseAddress is WellKnown.BaseAmplitudeHttpOptions.
internal sealed class AmplitudeHttpClient(HttpClient httpClient)
{
    public async Task<bool> Upload(UploadRequest request, CancellationToken cancellationToken)
    {
        using var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
        using var response = await httpClient.PostAsync("2/httpapi", content, cancellationToken);
        return response.IsSuccessStatusCode;
    }
}
