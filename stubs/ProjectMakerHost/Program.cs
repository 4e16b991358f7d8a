// Stand-in for the desktop ProjectMaker's NeuroBot HTTP API, the host that the project MCP server (013)
// drives: every route of /api/neurobot that 013's NeuroBotIntegration calls, over one project held in
// memory (ProjectMaker.cs). Requests and answers are the DTOs of 014, as JSON with PascalCase names and
// enums as numbers; a refused operation answers 200 with a non-success ResultCode and an Error, as the
// client expects. The product (variant, version, project file extension, real phone or emulator) comes
// from the settings ProductVariant, ProductVersion, ProjectExtension and IsRealPhone.
using CyneRex.AI.MCP.Project.Abstractions.DTOs;
using Microsoft.AspNetCore.Mvc;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
var maker = new ProjectMaker(app.Configuration);
var api = app.MapGroup("/api/neurobot");

void Get(string route, Func<object> handle) => api.MapGet(route, () => maker.Locked(handle));
void Map<TIn>(string method, string route, Func<TIn, object> handle) =>
    api.MapMethods(route, new[] { method }, ([FromBody] TIn input) => maker.Locked(() => handle(input)));

Get("ping", () => new PingResult());
Get("product-version", maker.GetProductVersion);
Get("cursor", maker.GetCursor);
Get("error/last", maker.GetLastError);
Get("list/get", maker.GetLists);
Get("table/get", maker.GetTables);
Get("google-spreadsheet/get", maker.GetGoogleSpreadsheets);
Get("variable/get", maker.GetVariables);
Get("recording", maker.GetRecording);

Map<AddActionInput>("POST", "action/add", maker.AddAction);
Map<ExecuteActionInput>("POST", "action/execute", maker.ExecuteAction);
Map<ExecuteActionStatusInput>("POST", "action/execute-status", maker.GetExecuteActionStatus);
Map<GetActionDetailsInput>("POST", "action/details", maker.GetActionDetails);
Map<GetExecutionLogsInput>("POST", "logs", maker.GetExecutionLogs);
Map<GetProjectInfoInput>("POST", "project/info", maker.GetProjectInfo);
Map<GetProjectStructureInput>("POST", "project/structure", maker.GetProjectStructure);
Map<StartProjectInput>("POST", "project/start", maker.StartProject);
Map<StopProjectInput>("POST", "project/stop", maker.StopProject);
Map<CreateProjectInput>("POST", "project/create", maker.CreateProject);
Map<OpenProjectInput>("POST", "project/open", maker.OpenProject);
Map<AddListsInput>("POST", "list/add", maker.AddLists);
Map<GetListItemsInput>("POST", "list/items/get", maker.GetListItems);
Map<AddListItemsInput>("POST", "list/items/add", maker.AddListItems);
Map<AddTablesInput>("POST", "table/add", maker.AddTables);
Map<GetTableColumnsInput>("POST", "table/columns/get", maker.GetTableColumns);
Map<AddTableColumnInput>("POST", "table/columns/add", maker.AddTableColumn);
Map<GetTableRowsInput>("POST", "table/rows/get", maker.GetTableRows);
Map<AddTableRowInput>("POST", "table/rows/add", maker.AddTableRow);
Map<GetVariableValueInput>("POST", "variable/value/get", maker.GetVariableValue);
Map<AddGoogleSpreadsheetsInput>("POST", "google-spreadsheet/add", maker.AddGoogleSpreadsheets);
Map<AddVariablesInput>("POST", "variable/add", maker.AddVariables);

Map<SaveProjectInput>("PUT", "project/save", maker.SaveProject);
Map<UpdateActionInput>("PUT", "action/update", maker.UpdateAction);
Map<MoveActionsToGroupInput>("PUT", "action/move-to-group", maker.MoveActionsToGroup);
Map<SetActionLinksInput>("PUT", "action/links", maker.SetActionLinks);
Map<SetCursorInput>("PUT", "cursor", maker.SetCursor);
Map<UpdateListsInput>("PUT", "list/update", maker.UpdateLists);
Map<UpdateTablesInput>("PUT", "table/update", maker.UpdateTables);
Map<UpdateVariablesInput>("PUT", "variable/update", maker.UpdateVariables);
Map<SetVariableValueInput>("PUT", "variable/value/set", maker.SetVariableValue);
Map<UpdateGoogleSpreadsheetsInput>("PUT", "google-spreadsheet/update", maker.UpdateGoogleSpreadsheets);
Map<SetRecordingInput>("PUT", "recording", maker.SetRecording);

Map<RemoveActionInput>("DELETE", "action/remove", maker.RemoveAction);
Map<RemoveListsInput>("DELETE", "list/remove", maker.RemoveLists);
Map<RemoveTablesInput>("DELETE", "table/remove", maker.RemoveTables);
Map<RemoveVariablesInput>("DELETE", "variable/remove", maker.RemoveVariables);
Map<RemoveGoogleSpreadsheetsInput>("DELETE", "google-spreadsheet/remove", maker.RemoveGoogleSpreadsheets);

app.Run();
