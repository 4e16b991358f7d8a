using System.Net;
using System.Text.Json;
using CyneRex.AI.Orchestrator.Models;

namespace CyneRex.AI.Orchestrator.Http;

public class OrchestratorHttpServer(AIOrchestrator orchestrator, int port)
{
    private readonly OrchestratorRequestHandler _handler = new
    (
        orchestrator,
        new JsonSerializerOptions
        {
            PropertyNamingPolicy        = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
        }
    );


    public async Task RunAsync(CancellationToken ct)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://localhost:{port}/");
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"[AgentHost] Listening on port {port}");

        try
        {
            while (!ct.IsCancellationRequested)
            {
                HttpListenerContext ctx;
                try
                {
                    // WaitAsync lets cancellation break out of a pending accept; cancellation or
                    // disposal ends the loop by returning, and the finally block still runs.
                    ctx = await listener.GetContextAsync().WaitAsync(ct);
                }
                catch (OperationCanceledException) { return; }
                catch (ObjectDisposedException)    { return; }

                // The task is not awaited so the next request can be accepted at once; HandleAsync
                // catches its own exceptions and closes its response.
                _ = _handler.HandleAsync(ctx, ct);
            }
        }
        finally
        {
            listener.Close();
        }
    }
}
