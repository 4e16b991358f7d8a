using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using CyneRex.AI.Abstracts.Dtos;
using CyneRex.AI.Abstracts.Interfaces;

namespace CyneRex.CommonAiLibrary;

/// <summary>An AI-service module for an OpenAI-compatible provider, set up by its settings file.</summary>
public class CommonAIModule : IAIService
{
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(30) };

    private readonly CommonAIConfigurator _configurator;

    public CommonAIModule(string settingsFile)
    {
        _configurator = CommonAIConfigurator.Load(settingsFile);
    }

    public CommonAIConfigurator GetConfiguration() => _configurator;

    public AgentConfigDto GetAgentConfig() =>
        new() { Token = _configurator.Token, ServerEndpoint = _configurator.ServerEndpoint };

    /// <summary>The provider's models, from GET {endpoint}/v1/models.</summary>
    public async Task<IEnumerable<string>> GetModelsAsync(CancellationToken cancellationToken)
    {
        var endpoint = (_configurator.ServerEndpoint ?? string.Empty).Trim().TrimEnd('/');
        if (!endpoint.EndsWith("/v1", StringComparison.OrdinalIgnoreCase))
        {
            endpoint += "/v1";
        }

        using var request = new HttpRequestMessage(HttpMethod.Get, endpoint + "/models");
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _configurator.Token);
        using var response = await Http.SendAsync(request, cancellationToken).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();

        using var doc = JsonDocument.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        return doc.RootElement.GetProperty("data").EnumerateArray().Select(m => m.GetProperty("id").GetString()).ToList();
    }
}
