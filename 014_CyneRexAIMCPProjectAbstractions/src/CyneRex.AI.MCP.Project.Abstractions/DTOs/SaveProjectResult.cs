using System;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Идентичность сохранённого файла проекта.
/// </summary>
public class SaveProjectResult : ResultBase
{
    public string ProjectName { get; set; }
    public string ProjectPath { get; set; }
    public string FileHash { get; set; }
    public long? FileSizeBytes { get; set; }
    public DateTime? LastWriteTimeUtc { get; set; }
    public string ProjectVersion { get; set; }
}
