/*
 * Holds the local HTTP port the orchestrator listens on.
 */
namespace CyneRex.AI.Orchestrator.Configuration;

public sealed class OrchestratorOptions
{
    public int Port { get; set; } = 30506;
}
