/*
 * Exposes the project lifecycle as MCP tools: starting and stopping a run, and creating, saving
 * and opening a project. Each tool builds an input DTO, which is empty or carries a path, and
 * blocks on the matching INeuroBotIntegration call with .Result. A non-OK ResultCode becomes a
 * failure using the integration's error text or a fixed fallback. Successful results are reshaped
 * into anonymous objects whose property names become the response fields. Every tool body runs
 * through Invoke, which logs, times and converts exceptions exactly like the wrapper in ListTools.
 */
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using System.ComponentModel;
using System.Diagnostics;
using CyneRex.AI.MCP.Project.Abstractions.DTOs;
using CyneRex.AI.MCP.Project.Abstractions.Interfaces;
using CyneRex.AI.MCP.Project.DTOs;

namespace CyneRex.AI.MCP.Project.Tools;

public class ProjectTools
{
    private const string ExampleProjectExt = ".droid";
    private readonly INeuroBotIntegration _neuroBotIntegration;
    private readonly Microsoft.Extensions.Logging.ILogger<ProjectTools> _logger;

    public ProjectTools(INeuroBotIntegration neuroBotIntegration, Microsoft.Extensions.Logging.ILogger<ProjectTools> logger)
    {
        _neuroBotIntegration = neuroBotIntegration;
        _logger = logger;
    }

    /// <summary>
    /// As with every tool here, nameof ties the MCP tool name to the method name, and the
    /// Description text is the only guidance clients get.
    /// </summary>
    [McpServerTool(Name = nameof(StartProject))]
    [Description("Runs the ENTIRE current project from the start — the equivalent of clicking 'Play from start' ('С начала') in ProjectMaker. This is different from ExecuteAction, which runs only a single cube at the cursor. IMPORTANT: before calling this, ALWAYS call GetProjectStructure (and GetProjectInfo) first to read the project's actual contents. The user may have added or edited actions manually in ProjectMaker outside this conversation, so do NOT assume the project is empty or reason about it from memory — the project on screen is the source of truth, and an empty GetProjectStructure response is the only reliable signal that there is nothing to run. The run is triggered asynchronously and this tool returns once execution has started; it does NOT wait for the project to finish. To observe progress and completion, poll GetExecutionLogs, GetLastError, and/or GetProjectStructure (each action's ExecutionState). Use StopProject to abort a run. Requires a project to be open.")]
    public McpToolResponse StartProject()
    {
        return Invoke(nameof(StartProject), () =>
        {
            // The input DTO is empty, so what gets run depends entirely on the integration's
            // current project. .Result waits only for the integration call to return; per the tool
            // description, the run continues afterwards, so 'started' reports that a run was
            // launched, not that it finished.
            var result = _neuroBotIntegration.StartProject(new StartProjectInput()).Result;
            if (result.ResultCode != Abstractions.Enums.ResultCode.OK)
                return McpToolResponse.Fail(result.Error ?? "Failed to start the project.");
            return McpToolResponse.Ok(new { started = result.Started });
        });
    }

    [McpServerTool(Name = nameof(StopProject))]
    [Description("Stops the currently running project — the equivalent of clicking 'Stop' in ProjectMaker. Safe to call even if nothing is running. Use this to abort a run previously started with StartProject.")]
    public McpToolResponse StopProject()
    {
        return Invoke(nameof(StopProject), () =>
        {
            // Like StartProject, this sends an empty input DTO and leaves the decision of what to
            // stop to the integration.
            var result = _neuroBotIntegration.StopProject(new StopProjectInput()).Result;
            if (result.ResultCode != Abstractions.Enums.ResultCode.OK)
                return McpToolResponse.Fail(result.Error ?? "Failed to stop the project.");
            // Success carries no body; it means only that the integration reported OK.
            return McpToolResponse.Ok(null);
        });
    }

    [McpServerTool(Name = nameof(CreateProject))]
    [Description("Creates a new, empty project and opens it as the current project — the equivalent of File > New in ProjectMaker. The new project exists in memory ONLY and has no file on disk. IMPORTANT: immediately after CreateProject you MUST call SaveProject with a full file 'path' to persist it — until you do, the project is not saved anywhere and cannot be reliably opened or run. Choose a path whose parent DIRECTORY ALREADY EXISTS (e.g. the user's Desktop, 'C:\\\\Users\\\\<user>\\\\Desktop\\\\MyBot.droid'); do not invent folders like 'C:\\\\Projects' that may not exist, or the save will fail with a directory-not-found error. If unsure where to save, ask the user for the target path. Returns the new project's name and id.")]
    public McpToolResponse CreateProject()
    {
        return Invoke(nameof(CreateProject), () =>
        {
            // No arguments are taken; the integration chooses the new project's name and id.
            var result = _neuroBotIntegration.CreateProject(new CreateProjectInput()).Result;
            if (result.ResultCode != Abstractions.Enums.ResultCode.OK)
                return McpToolResponse.Fail(result.Error ?? "Failed to create the project.");
            // projectPath is forwarded exactly as reported. The tool description requires a
            // SaveProject call with a full path before the new project has a file on disk.
            return McpToolResponse.Ok(new { projectName = result.ProjectName, projectId = result.ProjectId, projectPath = result.ProjectPath });
        });
    }

    [McpServerTool(Name = nameof(SaveProject))]
    [Description("Saves the current project to disk. Leave 'path' empty to save in place to the project's existing file (File > Save). Provide 'path' to save to a specific file ('Save As'); a path is REQUIRED the first time a freshly created project is saved, since it has no file yet. The parent directory of 'path' must already exist. NOTE: the FIRST time a freshly created project is saved, if a file with the same name already exists at the target path, ProjectMaker shows the user a confirmation dialog asking whether to overwrite it (mirroring the Save dialog). If the user declines, the project is NOT saved and this returns a failure saying so — choose a different 'path' or ask the user. Saving an already-opened/previously-saved project never prompts. WARNING: that overwrite confirmation is a MODAL dialog shown on the ProjectMaker machine and it BLOCKS this call until a human clicks Yes/No. On an unattended/headless host where nobody can respond, the call will block until the HTTP request times out and then fail — to avoid this, save NEW projects to a 'path' that does not already exist. The file extension of 'path' is corrected to this product's project extension if it differs, so always read the returned path rather than assuming the one you passed. Returns the path the project was saved to plus a FRESHNESS TOKEN: 'fileHash' (lowercase hex SHA-256 of the project file bytes, read back from disk AFTER the save), 'fileSizeBytes', 'lastWriteTimeUtc' and 'projectVersion' (the product version stamped into the file). Use it to verify the file on disk really reflects your edits: after editing and saving, the hash differs from the previous save's hash, and OpenProject on the same unchanged file returns the IDENTICAL hash. Note the hash identifies the raw file bytes — re-saving may change it even without logical edits (the project file is a zip archive), so compare hashes between operations, not for logical project equality. 'fileHash' can be null in the rare case the saved file could not be read back — treat that as unverified and retry the save.")]
    public McpToolResponse SaveProject(
        [Description("Optional. Full target file path in an EXISTING directory, e.g. 'C:\\\\Users\\\\<user>\\\\Desktop\\\\MyBot.droid'. Empty/null = save in place to the existing file. Required when the current project has never been saved. Do not point at folders that may not exist (e.g. 'C:\\\\Projects') — the save will fail if the directory is missing.")] string? path = null)
    {
        // The log summary interpolates path directly, so a null path is logged as 'path=' with
        // nothing after it.
        return Invoke(nameof(SaveProject), () =>
        {
            // Unlike OpenProject, a null or empty path is forwarded rather than rejected, because
            // an empty path is the save-in-place case. Choosing between saving in place and Save
            // As, and correcting the file extension, are left to the integration.
            var result = _neuroBotIntegration.SaveProject(new SaveProjectInput { Path = path }).Result;
            if (result.ResultCode != Abstractions.Enums.ResultCode.OK)
                return McpToolResponse.Fail(result.Error ?? "Failed to save the project.");
            // fileHash, fileSizeBytes, lastWriteTimeUtc and projectVersion form the freshness
            // token. They are copied through unchanged, so a null fileHash from the integration
            // reaches the caller as null, which the description says to treat as unverified.
            return McpToolResponse.Ok(new
            {
                projectName = result.ProjectName,
                projectPath = result.ProjectPath,
                fileHash = result.FileHash,
                fileSizeBytes = result.FileSizeBytes,
                lastWriteTimeUtc = result.LastWriteTimeUtc,
                projectVersion = result.ProjectVersion
            });
        }, $"path={path}");
    }

    [McpServerTool(Name = nameof(OpenProject))]
    [Description("Opens an existing project file and makes it the current project — the equivalent of File > Open in ProjectMaker. The file must exist on disk. Returns the opened project's name, id and path, plus the same FRESHNESS TOKEN as SaveProject: 'fileHash' (lowercase hex SHA-256 of the project file bytes on disk), 'fileSizeBytes', 'lastWriteTimeUtc' and 'projectVersion' (the product version stamped into the file). Opening a file that has not changed since SaveProject returns the IDENTICAL fileHash and projectVersion, so you can verify the file on disk is the version that was saved.")]
    public McpToolResponse OpenProject(
        [Description("Full path to the project file to open, e.g. 'C:\\\\Projects\\\\MyBot.droid'.")] string path)
    {
        return Invoke(nameof(OpenProject), () =>
        {
            // Null, empty and whitespace-only paths fail here before any integration call; for
            // example '   ' returns 'Project path is required.'
            if (string.IsNullOrWhiteSpace(path))
                return McpToolResponse.Fail("Project path is required.");

            var result = _neuroBotIntegration.OpenProject(new OpenProjectInput { Path = path }).Result;
            if (result.ResultCode != Abstractions.Enums.ResultCode.OK)
                return McpToolResponse.Fail(result.Error ?? "Failed to open the project.");
            // Returns the same freshness fields as SaveProject plus projectId, so a caller can
            // compare the fileHash from a save with the one seen when reopening the unchanged
            // file.
            return McpToolResponse.Ok(new
            {
                projectName = result.ProjectName,
                projectId = result.ProjectId,
                projectPath = result.ProjectPath,
                fileHash = result.FileHash,
                fileSizeBytes = result.FileSizeBytes,
                lastWriteTimeUtc = result.LastWriteTimeUtc,
                projectVersion = result.ProjectVersion
            });
        }, $"path={path}");
    }

    /// <summary>
    /// Same wrapper as ListTools.Invoke. It logs the invocation, times the action, and logs success
    /// with the body size or failure with the error text. Exceptions thrown by the action,
    /// including AggregateException from a faulted .Result, never escape to the MCP host.
    /// </summary>
    private McpToolResponse Invoke(string toolName, Func<McpToolResponse> action, string? parameters = null)
    {
        // StartProject, StopProject and CreateProject pass no parameters, so their log line ends
        // right after 'invoked'.
        _logger.LogInformation("[McpTool] {ToolName} invoked{Params}", toolName, parameters != null ? $" with: {parameters}" : "");
        var stopwatch = Stopwatch.StartNew();
        try
        {
            var response = action();
            stopwatch.Stop();
            // Size is measured on Body.ToString(), a rough indicator only; a null body, as
            // returned by StopProject, counts as 0.
            var bodySize = response.Body?.ToString()?.Length ?? 0;
            if (response.Success)
                _logger.LogInformation("[McpTool] {ToolName} completed in {ElapsedMs}ms, response body size: {BodySize} chars", toolName, stopwatch.ElapsedMilliseconds, bodySize);
            else
                _logger.LogWarning("[McpTool] {ToolName} returned failure in {ElapsedMs}ms: {Error}", toolName, stopwatch.ElapsedMilliseconds, response.Error);
            return response;
        }
        catch (Exception ex)
        {
            stopwatch.Stop();
            _logger.LogError(ex, "[McpTool] {ToolName} FAILED after {ElapsedMs}ms", toolName, stopwatch.ElapsedMilliseconds);
            // Only the exception message reaches the MCP caller; the full exception, with its
            // stack trace, goes to the error log written just above.
            return McpToolResponse.Fail(ex.Message);
        }
    }
}
