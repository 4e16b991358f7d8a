/*
 * Result snapshot of an open project: name, path and id, two version values, last-modified time,
 * three flags, and the project file's hash, size and last write time.
 */
using System;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// File-identity + compatibility snapshot of an open project (<c>GetProjectInfo</c>).
/// </summary>
public class GetProjectInfoResult : ResultBase
{
    public Version ZenvalorPosterVersion { get; set; }
    public string ProjectName { get; set; }
    public string ProjectPath { get; set; }
    public string ProjectId { get; set; }
    public Version ProjectMinVersion { get; set; }
    public DateTimeOffset LastModified { get; set; }
    public bool IsZDroid { get; set; }
    public bool IsRealPhone { get; set; }
    public bool HasUnsavedChanges { get; set; }

    // File identity of the project file.
    public string FileHash { get; set; }
    /// <summary>
    /// Size and write time are nullable, so they can be left unset when no file value is filled in.
    /// </summary>
    public long? FileSizeBytes { get; set; }
    public DateTime? LastWriteTimeUtc { get; set; }
}
