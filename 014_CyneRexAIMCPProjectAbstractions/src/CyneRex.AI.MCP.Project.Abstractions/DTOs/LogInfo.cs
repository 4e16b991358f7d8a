using System;
using CyneRex.AI.MCP.Project.Abstractions.Enums;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// One project log entry: action + group, timestamp, severity and message.
/// </summary>
public class LogInfo
{
    /// <summary>
    /// Action and group the entry was logged for.
    /// </summary>
    public string ActionId { get; set; }
    public string GroupId { get; set; }
    public DateTimeOffset TimeStamp { get; set; }
    public LogLevel Level { get; set; }
    public string Message { get; set; }
}
