using System;

namespace CyneRex.AI.MCP.Project.Abstractions.Enums;

/// <summary>
/// Флаги уровня записи лога проекта.
/// </summary>
[Flags]
public enum LogLevel : uint
{
    Info = 1,
    Warning = 2,
    Error = 4
}
