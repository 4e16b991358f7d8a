/*
 * Forwards each operation of INeuroBotIntegration to a remote JSON-over-HTTP API, with one fixed
 * endpoint per method. The constructor reads the base address and timeout from NeuroBotOptions
 * once. After that, every public method calls SendRequestAsync with a relative path, an HTTP verb
 * and, optionally, an input object. SendRequestAsync serializes the input into the request body,
 * sends it, requires a success status and deserializes the reply into the method's result type.
 * Any failure on that path reaches the caller as InvalidOperationException.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using CyneRex.AI.MCP.Project.Options;
using CyneRex.AI.MCP.Project.Abstractions.DTOs;
using CyneRex.AI.MCP.Project.Abstractions.Interfaces;

namespace CyneRex.AI.MCP.Project.Services
{
    /// <summary>
    /// Both fields are set only in the constructor and never reassigned, so every request from one
    /// instance goes to the same base address under the same timeout.
    /// </summary>
    public class NeuroBotIntegration : INeuroBotIntegration
    {
        /// <summary>
        /// The client is created here rather than injected, so its timeout comes only from the
        /// options passed in and it lives as long as this instance.
        /// </summary>
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Joined to each endpoint with a single slash, so a BaseUrl that already ends in a slash
        /// would produce a double slash in every request path.
        /// </summary>
        private readonly string _baseUrl;

        /// <summary>
        /// Options are copied into fields once, so later changes to the options object do not reach
        /// an instance that is already built. HttpClient.Timeout accepts only positive spans or the
        /// infinite one, so a RequestTimeoutSeconds of zero or less makes construction throw
        /// ArgumentOutOfRangeException. A value of 30 gives each request a 30-second limit.
        /// </summary>
        public NeuroBotIntegration(Microsoft.Extensions.Options.IOptions<NeuroBotOptions> options)
        {
            // Используем опции для конфигурации HttpClient
            _httpClient = new HttpClient
            {
                Timeout = TimeSpan.FromSeconds(options.Value.RequestTimeoutSeconds)
            };
            
            // Stored unchecked; a null BaseUrl is only noticed when a request is sent, because the
            // URI built from it is relative and the client has no BaseAddress to resolve it
            // against.
            _baseUrl = options.Value.BaseUrl;
        }

        /// <summary>
        /// Shared by every public method. T is the DTO that the endpoint's JSON reply is mapped
        /// onto, and data is the optional body. Even calls that only report a status need a T that
        /// can be built from the reply body.
        /// </summary>
        private async Task<T> SendRequestAsync<T>(string endpoint, HttpMethod method, object? data = null, CancellationToken cancellationToken = default)
        {
            // The catch below wraps everything thrown inside. This includes HttpRequestException
            // from a non-success status, JsonException from a malformed body, and the cancellation
            // or timeout exceptions from SendAsync. Callers therefore cannot tell these apart by
            // type, only through InnerException.
            try
            {
                // For a BaseUrl ending in /api and the endpoint action/add, the request goes to
                // /api/action/add under that host.
                var request = new HttpRequestMessage(method, $"{_baseUrl}/{endpoint}");
                
                // GET wrappers pass no data, so their requests carry no body. PUT and DELETE
                // wrappers pass their input and do send a JSON body.
                if (data != null)
                {
                    // Default serializer options are used, so property names go out exactly as
                    // declared on the input DTO and null properties are written as JSON null.
                    var json = JsonSerializer.Serialize(data);
                    // Sets the Content-Type to application/json with a utf-8 charset.
                    request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                }

                // Both the caller's token and the client's timeout apply here, and whichever ends
                // first cancels the call.
                var response = await _httpClient.SendAsync(request, cancellationToken);
                // Turns any non-2xx status into an exception before the body is read, so error
                // bodies from the server are never parsed as T.
                response.EnsureSuccessStatusCode();
                
                var content = await response.Content.ReadAsStringAsync();
                // Property matching is case-sensitive under default options, so reply fields must
                // match the DTO's property names exactly; unmatched fields are skipped and leave
                // defaults. A reply of the JSON literal null returns null, and an empty body
                // throws JsonException.
                return JsonSerializer.Deserialize<T>(content);
            }
            catch (Exception ex)
            {
                // Keeps the original exception as InnerException and repeats its message in the
                // new one.
                throw new InvalidOperationException($"Failed to communicate with ProjectMaker API: {ex.Message}", ex);
            }
        }

        public Task<AddActionResult> AddAction(AddActionInput input, CancellationToken cancellationToken)
        {
            // Every wrapper has this shape: a fixed relative path, a fixed verb, the input as the
            // body, and the caller's token passed straight through.
            return SendRequestAsync<AddActionResult>("action/add", HttpMethod.Post, input, cancellationToken);
        }

        public Task<ExecuteActionResult> ExecuteAction(ExecuteActionInput input, CancellationToken cancellationToken)
        {
            // Starts an execution. GetExecuteActionStatus below queries progress through a
            // separate endpoint, so the two calls are linked only by what the input DTOs carry.
            return SendRequestAsync<ExecuteActionResult>("action/execute", HttpMethod.Post, input, cancellationToken);
        }

        public Task<GetCursourResult> GetCursor(CancellationToken cancellationToken)
        {
            // Shares the cursor path with SetCursor; only the verb decides between reading (GET
            // here) and writing (PUT there).
            return SendRequestAsync<GetCursourResult>("cursor", HttpMethod.Get, cancellationToken: cancellationToken);
        }

        public Task<ExecuteActionStatusResult> GetExecuteActionStatus(ExecuteActionStatusInput input, CancellationToken cancellationToken)
        {
            // A status query sent as POST because its input has to travel in the request body.
            return SendRequestAsync<ExecuteActionStatusResult>("action/execute-status", HttpMethod.Post, input, cancellationToken);
        }

        public Task<GetExecutionLogsResult> GetExecutionLogs(GetExecutionLogsInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<GetExecutionLogsResult>("logs", HttpMethod.Post, input, cancellationToken);
        }

        public Task<GetLastErrorResult> GetLastError(CancellationToken cancellationToken)
        {
            return SendRequestAsync<GetLastErrorResult>("error/last", HttpMethod.Get, cancellationToken: cancellationToken);
        }

        public Task<GetProductVersionResult> GetProductVersion(CancellationToken cancellationToken)
        {
            return SendRequestAsync<GetProductVersionResult>("product-version", HttpMethod.Get, cancellationToken: cancellationToken);
        }

        public Task<GetProjectInfoResult> GetProjectInfo(GetProjectInfoInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<GetProjectInfoResult>("project/info", HttpMethod.Post, input, cancellationToken);
        }

        public Task<GetProjectStructureResult> GetProjectStructure(GetProjectStructureInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<GetProjectStructureResult>("project/structure", HttpMethod.Post, input, cancellationToken);
        }

        public Task<StartProjectResult> StartProject(StartProjectInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<StartProjectResult>("project/start", HttpMethod.Post, input, cancellationToken);
        }

        public Task<StopProjectResult> StopProject(StopProjectInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<StopProjectResult>("project/stop", HttpMethod.Post, input, cancellationToken);
        }

        public Task<CreateProjectResult> CreateProject(CreateProjectInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<CreateProjectResult>("project/create", HttpMethod.Post, input, cancellationToken);
        }

        public Task<SaveProjectResult> SaveProject(SaveProjectInput input, CancellationToken cancellationToken)
        {
            // Save uses PUT, while create, open, start and stop use POST, so changing a verb here
            // must match the server's route.
            return SendRequestAsync<SaveProjectResult>("project/save", HttpMethod.Put, input, cancellationToken);
        }

        public Task<OpenProjectResult> OpenProject(OpenProjectInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<OpenProjectResult>("project/open", HttpMethod.Post, input, cancellationToken);
        }

        public Task<GetActionDetailsResult> GetActionDetails(GetActionDetailsInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<GetActionDetailsResult>("action/details", HttpMethod.Post, input, cancellationToken);
        }

        public Task<PingResult> Ping(CancellationToken cancellationToken)
        {
            return SendRequestAsync<PingResult>("ping", HttpMethod.Get, cancellationToken: cancellationToken);
        }

        public Task<RemoveActionResult> RemoveAction(RemoveActionInput input, CancellationToken cancellationToken)
        {
            // This DELETE request carries its input as a JSON body, so the server has to read a
            // body on DELETE; the other remove methods rely on the same thing.
            return SendRequestAsync<RemoveActionResult>("action/remove", HttpMethod.Delete, input, cancellationToken);
        }

        public Task<MoveActionsToGroupResult> MoveActionsToGroup(MoveActionsToGroupInput input, CancellationToken cancellationToken)
        {
            // Moving actions between groups is sent as PUT, like the other calls that change
            // existing actions.
            return SendRequestAsync<MoveActionsToGroupResult>("action/move-to-group", HttpMethod.Put, input, cancellationToken);
        }

        public Task<SetCursourResult> SetCursor(SetCursorInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<SetCursourResult>("cursor", HttpMethod.Put, input, cancellationToken);
        }

        public Task<UpdateActionResult> UpdateAction(UpdateActionInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<UpdateActionResult>("action/update", HttpMethod.Put, input, cancellationToken);
        }

        public Task<GetListsResult> GetLists(CancellationToken cancellationToken)
        {
            // Reads that need no input use GET with no body. The same get, add, update and remove
            // set repeats for tables, spreadsheets and variables below.
            return SendRequestAsync<GetListsResult>("list/get", HttpMethod.Get, cancellationToken: cancellationToken);
        }

        public Task<AddListsResult> AddLists(AddListsInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<AddListsResult>("list/add", HttpMethod.Post, input, cancellationToken);
        }

        public Task<UpdateListsResult> UpdateLists(UpdateListsInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<UpdateListsResult>("list/update", HttpMethod.Put, input, cancellationToken);
        }

        public Task<RemoveListsResult> RemoveLists(RemoveListsInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<RemoveListsResult>("list/remove", HttpMethod.Delete, input, cancellationToken);
        }

        public Task<GetTablesResult> GetTables(CancellationToken cancellationToken)
        {
            return SendRequestAsync<GetTablesResult>("table/get", HttpMethod.Get, cancellationToken: cancellationToken);
        }

        public Task<AddTablesResult> AddTables(AddTablesInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<AddTablesResult>("table/add", HttpMethod.Post, input, cancellationToken);
        }

        public Task<UpdateTablesResult> UpdateTables(UpdateTablesInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<UpdateTablesResult>("table/update", HttpMethod.Put, input, cancellationToken);
        }

        public Task<RemoveTablesResult> RemoveTables(RemoveTablesInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<RemoveTablesResult>("table/remove", HttpMethod.Delete, input, cancellationToken);
        }

        public Task<GetGoogleSpreadsheetsResult> GetGoogleSpreadsheets(CancellationToken cancellationToken)
        {
            // Spreadsheet endpoints follow the same four-verb layout as lists and tables, under
            // their own path prefix.
            return SendRequestAsync<GetGoogleSpreadsheetsResult>("google-spreadsheet/get", HttpMethod.Get, cancellationToken: cancellationToken);
        }

        public Task<AddGoogleSpreadsheetsResult> AddGoogleSpreadsheets(AddGoogleSpreadsheetsInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<AddGoogleSpreadsheetsResult>("google-spreadsheet/add", HttpMethod.Post, input, cancellationToken);
        }

        public Task<UpdateGoogleSpreadsheetsResult> UpdateGoogleSpreadsheets(UpdateGoogleSpreadsheetsInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<UpdateGoogleSpreadsheetsResult>("google-spreadsheet/update", HttpMethod.Put, input, cancellationToken);
        }

        public Task<RemoveGoogleSpreadsheetsResult> RemoveGoogleSpreadsheets(RemoveGoogleSpreadsheetsInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<RemoveGoogleSpreadsheetsResult>("google-spreadsheet/remove", HttpMethod.Delete, input, cancellationToken);
        }

        public Task<GetVariablesResult> GetVariables(CancellationToken cancellationToken)
        {
            return SendRequestAsync<GetVariablesResult>("variable/get", HttpMethod.Get, cancellationToken: cancellationToken);
        }

        public Task<AddVariablesResult> AddVariables(AddVariablesInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<AddVariablesResult>("variable/add", HttpMethod.Post, input, cancellationToken);
        }

        public Task<UpdateVariablesResult> UpdateVariables(UpdateVariablesInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<UpdateVariablesResult>("variable/update", HttpMethod.Put, input, cancellationToken);
        }

        public Task<RemoveVariablesResult> RemoveVariables(RemoveVariablesInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<RemoveVariablesResult>("variable/remove", HttpMethod.Delete, input, cancellationToken);
        }

        public Task<SetActionLinksResult> SetActionLinks(SetActionLinksInput input, CancellationToken cancellationToken)
        {
            // Links between actions are written as a whole through PUT, and no matching read
            // endpoint appears in this class.
            return SendRequestAsync<SetActionLinksResult>("action/links", HttpMethod.Put, input, cancellationToken);
        }

        public Task<GetListItemsResult> GetListItems(GetListItemsInput input, CancellationToken cancellationToken)
        {
            // Item-level list paths nest under list/items. Reads here use POST because they carry
            // an input naming what to fetch.
            return SendRequestAsync<GetListItemsResult>("list/items/get", HttpMethod.Post, input, cancellationToken);
        }

        public Task<AddListItemsResult> AddListItems(AddListItemsInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<AddListItemsResult>("list/items/add", HttpMethod.Post, input, cancellationToken);
        }

        public Task<GetTableColumnsResult> GetTableColumns(GetTableColumnsInput input, CancellationToken cancellationToken)
        {
            // Column and row calls nest under table/columns and table/rows, with reads by POST and
            // additions by POST.
            return SendRequestAsync<GetTableColumnsResult>("table/columns/get", HttpMethod.Post, input, cancellationToken);
        }

        public Task<AddTableColumnResult> AddTableColumn(AddTableColumnInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<AddTableColumnResult>("table/columns/add", HttpMethod.Post, input, cancellationToken);
        }

        public Task<GetTableRowsResult> GetTableRows(GetTableRowsInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<GetTableRowsResult>("table/rows/get", HttpMethod.Post, input, cancellationToken);
        }

        public Task<AddTableRowResult> AddTableRow(AddTableRowInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<AddTableRowResult>("table/rows/add", HttpMethod.Post, input, cancellationToken);
        }

        public Task<GetVariableValueResult> GetVariableValue(GetVariableValueInput input, CancellationToken cancellationToken)
        {
            // Reading a single variable's value is a POST with a body, unlike GetVariables, which
            // takes no input and uses GET.
            return SendRequestAsync<GetVariableValueResult>("variable/value/get", HttpMethod.Post, input, cancellationToken);
        }

        public Task<SetVariableValueResult> SetVariableValue(SetVariableValueInput input, CancellationToken cancellationToken)
        {
            // Writing a single variable value uses PUT, matching the other update calls.
            return SendRequestAsync<SetVariableValueResult>("variable/value/set", HttpMethod.Put, input, cancellationToken);
        }

        public Task<GetRecordingResult> GetRecording(CancellationToken cancellationToken)
        {
            // Shares the recording path with SetRecording below; GET reads the state and PUT
            // changes it.
            return SendRequestAsync<GetRecordingResult>("recording", HttpMethod.Get, cancellationToken: cancellationToken);
        }

        public Task<SetRecordingResult> SetRecording(SetRecordingInput input, CancellationToken cancellationToken)
        {
            return SendRequestAsync<SetRecordingResult>("recording", HttpMethod.Put, input, cancellationToken);
        }
    }
}
