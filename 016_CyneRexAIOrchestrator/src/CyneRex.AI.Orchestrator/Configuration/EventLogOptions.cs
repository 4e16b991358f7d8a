/*
 * Settings for the event log: an on/off switch, a directory, and size, count and retention limits
 * with their defaults.
 */
namespace CyneRex.AI.Orchestrator.Configuration;

public sealed class EventLogOptions
{
    public bool Enabled { get; set; } = true;
    public string? Directory { get; set; }
    public int MaxFileSizeMB { get; set; } = 25;
    public int MaxFileCount { get; set; } = 3;
    public int RetentionDays { get; set; } = 14;
    public int MaxTotalMB { get; set; } = 1024;
}
