using System.Threading;
using System.Threading.Tasks;
using CyneRex.AI.MCP.Project.Abstractions.DTOs;

namespace CyneRex.AI.MCP.Project.Abstractions.Interfaces;

/// <summary>
/// Клиент NeuroBot HTTP API ProjectMaker: по методу на каждую операцию API.
/// </summary>
public interface INeuroBotIntegration
{
    Task<AddActionResult> AddAction(AddActionInput input, CancellationToken cancellationToken = default);
    Task<ExecuteActionResult> ExecuteAction(ExecuteActionInput input, CancellationToken cancellationToken = default);
    Task<GetCursourResult> GetCursor(CancellationToken cancellationToken = default);
    Task<ExecuteActionStatusResult> GetExecuteActionStatus(ExecuteActionStatusInput input, CancellationToken cancellationToken = default);
    Task<GetExecutionLogsResult> GetExecutionLogs(GetExecutionLogsInput input, CancellationToken cancellationToken = default);
    Task<GetLastErrorResult> GetLastError(CancellationToken cancellationToken = default);
    Task<GetProductVersionResult> GetProductVersion(CancellationToken cancellationToken = default);
    Task<GetProjectInfoResult> GetProjectInfo(GetProjectInfoInput input, CancellationToken cancellationToken = default);
    Task<GetProjectStructureResult> GetProjectStructure(GetProjectStructureInput input, CancellationToken cancellationToken = default);
    Task<StartProjectResult> StartProject(StartProjectInput input, CancellationToken cancellationToken = default);
    Task<StopProjectResult> StopProject(StopProjectInput input, CancellationToken cancellationToken = default);
    Task<CreateProjectResult> CreateProject(CreateProjectInput input, CancellationToken cancellationToken = default);
    Task<SaveProjectResult> SaveProject(SaveProjectInput input, CancellationToken cancellationToken = default);
    Task<OpenProjectResult> OpenProject(OpenProjectInput input, CancellationToken cancellationToken = default);
    Task<GetActionDetailsResult> GetActionDetails(GetActionDetailsInput input, CancellationToken cancellationToken = default);
    Task<PingResult> Ping(CancellationToken cancellationToken = default);
    Task<RemoveActionResult> RemoveAction(RemoveActionInput input, CancellationToken cancellationToken = default);
    Task<MoveActionsToGroupResult> MoveActionsToGroup(MoveActionsToGroupInput input, CancellationToken cancellationToken = default);
    Task<SetCursourResult> SetCursor(SetCursorInput input, CancellationToken cancellationToken = default);
    Task<UpdateActionResult> UpdateAction(UpdateActionInput input, CancellationToken cancellationToken = default);
    Task<GetListsResult> GetLists(CancellationToken cancellationToken = default);
    Task<AddListsResult> AddLists(AddListsInput input, CancellationToken cancellationToken = default);
    Task<UpdateListsResult> UpdateLists(UpdateListsInput input, CancellationToken cancellationToken = default);
    Task<RemoveListsResult> RemoveLists(RemoveListsInput input, CancellationToken cancellationToken = default);
    Task<GetTablesResult> GetTables(CancellationToken cancellationToken = default);
    Task<AddTablesResult> AddTables(AddTablesInput input, CancellationToken cancellationToken = default);
    Task<UpdateTablesResult> UpdateTables(UpdateTablesInput input, CancellationToken cancellationToken = default);
    Task<RemoveTablesResult> RemoveTables(RemoveTablesInput input, CancellationToken cancellationToken = default);
    Task<GetGoogleSpreadsheetsResult> GetGoogleSpreadsheets(CancellationToken cancellationToken = default);
    Task<AddGoogleSpreadsheetsResult> AddGoogleSpreadsheets(AddGoogleSpreadsheetsInput input, CancellationToken cancellationToken = default);
    Task<UpdateGoogleSpreadsheetsResult> UpdateGoogleSpreadsheets(UpdateGoogleSpreadsheetsInput input, CancellationToken cancellationToken = default);
    Task<RemoveGoogleSpreadsheetsResult> RemoveGoogleSpreadsheets(RemoveGoogleSpreadsheetsInput input, CancellationToken cancellationToken = default);
    Task<GetVariablesResult> GetVariables(CancellationToken cancellationToken = default);
    Task<AddVariablesResult> AddVariables(AddVariablesInput input, CancellationToken cancellationToken = default);
    Task<UpdateVariablesResult> UpdateVariables(UpdateVariablesInput input, CancellationToken cancellationToken = default);
    Task<RemoveVariablesResult> RemoveVariables(RemoveVariablesInput input, CancellationToken cancellationToken = default);
    Task<SetActionLinksResult> SetActionLinks(SetActionLinksInput input, CancellationToken cancellationToken = default);
    Task<GetListItemsResult> GetListItems(GetListItemsInput input, CancellationToken cancellationToken = default);
    Task<AddListItemsResult> AddListItems(AddListItemsInput input, CancellationToken cancellationToken = default);
    Task<GetTableColumnsResult> GetTableColumns(GetTableColumnsInput input, CancellationToken cancellationToken = default);
    Task<AddTableColumnResult> AddTableColumn(AddTableColumnInput input, CancellationToken cancellationToken = default);
    Task<GetTableRowsResult> GetTableRows(GetTableRowsInput input, CancellationToken cancellationToken = default);
    Task<AddTableRowResult> AddTableRow(AddTableRowInput input, CancellationToken cancellationToken = default);
    Task<GetVariableValueResult> GetVariableValue(GetVariableValueInput input, CancellationToken cancellationToken = default);
    Task<SetVariableValueResult> SetVariableValue(SetVariableValueInput input, CancellationToken cancellationToken = default);
    Task<GetRecordingResult> GetRecording(CancellationToken cancellationToken = default);
    Task<SetRecordingResult> SetRecording(SetRecordingInput input, CancellationToken cancellationToken = default);
}
