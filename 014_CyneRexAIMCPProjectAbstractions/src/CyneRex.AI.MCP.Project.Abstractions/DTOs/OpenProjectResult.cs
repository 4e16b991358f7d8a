using System;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Возвращает идентичность открытого проекта (имя, путь, id).
/// </summary>
public class OpenProjectResult : ResultBase
{
    public string ProjectName { get; set; }
    public string ProjectPath { get; set; }
    public string ProjectId { get; set; }

    // File identity of the opened project file.
    public string FileHash { get; set; }
    /// <summary>
    /// Nullable, so an unknown size or write time stays apart from zero or the default DateTime.
    /// </summary>
    public long? FileSizeBytes { get; set; }
    public DateTime? LastWriteTimeUtc { get; set; }

    // Версия проекта.
    public string ProjectVersion { get; set; }
}
