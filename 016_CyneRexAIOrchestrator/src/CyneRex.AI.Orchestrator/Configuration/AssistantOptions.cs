/*
 * Configures which tool set the assistant mode exposes, defaulting to read-only.
 */
namespace CyneRex.AI.Orchestrator.Configuration;

public sealed class AssistantOptions
{
    public AssistantToolsMode ToolsMode { get; set; } = AssistantToolsMode.ReadOnly;
}
