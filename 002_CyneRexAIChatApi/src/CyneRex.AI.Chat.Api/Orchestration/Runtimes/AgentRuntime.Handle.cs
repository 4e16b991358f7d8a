using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using CyneRex.AI.Abstracts.Dtos;

namespace CyneRex.AI.Chat.Api.Orchestration.Runtimes
{
    public sealed partial class AgentRuntime
    {
        // POSTs the turn to {agentHost}agent/chat and returns the reply; retries on 429/500/503/504.
        private async Task<string> HandleAsync(string sessionId, string userMessage, string modelId, string token, string serverEndpoint,
            int maxTokens, double temperature, List<SeedMessageDto> seedMessages, CancellationToken cancellationToken)
        {
            var body = JsonSerializer.Serialize(BuildPayload(sessionId, userMessage, modelId, token, serverEndpoint, maxTokens, temperature, seedMessages), _jsonOptions);
            for (var attempt = 0; ; attempt++)
            {
                using (var content = new StringContent(body, Encoding.UTF8, "application/json"))
                using (var response = await _http.PostAsync(_agentChatEndpoint, content, cancellationToken).ConfigureAwait(false))
                {
                    if (attempt < MaxRetries && AiCubeRuntime.IsRetryable(response.StatusCode))
                    {
                        await Task.Delay(TimeSpan.FromSeconds(Math.Pow(2, attempt)), cancellationToken).ConfigureAwait(false);
                        continue;
                    }

                    response.EnsureSuccessStatusCode();
                    var result = JsonSerializer.Deserialize<OrchestratorResponse>(
                        await response.Content.ReadAsStringAsync().ConfigureAwait(false), _jsonOptions);
                    if (result == null || !result.Success)
                        throw new InvalidOperationException(result?.ErrorMessage ?? "AgentHost returned a failure response.");
                    return result.Reply ?? string.Empty;
                }
            }
        }
    }
}
