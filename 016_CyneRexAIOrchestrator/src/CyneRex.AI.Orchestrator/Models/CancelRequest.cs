/*
 * Holds one session id, which defaults to an empty string rather than null.
 */
namespace CyneRex.AI.Orchestrator.Models;

public class CancelRequest
{
    public string SessionId { get; set; } = string.Empty;
}
