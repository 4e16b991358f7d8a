/*
 * Reply and ErrorMessage have no initializer, so each stays null unless set, and Success defaults
 * to false.
 */
namespace CyneRex.AI.Orchestrator.Models;

public class OrchestratorResponse
{
    public string Reply { get; set; }
    public bool Success { get; set; }
    public string ErrorMessage { get; set; }
}
