using System.Text.Json;
using Xunit;

namespace CyneRex.Tests.ProjectMcp;

/// <summary>The project MCP server's tools, called over MCP, against the ProjectMaker stand-in; each test starts from a new project.</summary>
public class ProjectMcpToolTests(ProjectMcpFixture fx) : IClassFixture<ProjectMcpFixture>
{
    private const string Pause = "action|Logic|Pause";
    private const string ConstantPause = "{\"PauseType\":\"Constant\",\"Period\":\"1\"}";

    private async Task<(string Id, string Group)> AddAsync(string creationTag, string parameters)
    {
        var body = await fx.OkAsync("AddAction", new { creationTag, parameters });
        return (body.GetProperty("actionId").GetString(), body.GetProperty("groupId").GetString());
    }

    /// <summary>A new project with a, b and c added in one group, c then moved into a new group and linked from b's branch.</summary>
    private async Task<((string Id, string Group) A, (string Id, string Group) B, (string Id, string Group) C)> TwoGroupsAsync(string branch)
    {
        await fx.OkAsync("CreateProject");
        var a = await AddAsync(Pause, ConstantPause);
        var b = await AddAsync(Pause, ConstantPause);
        var c = await AddAsync(Pause, ConstantPause);
        var moved = await fx.OkAsync("MoveActionsToGroup", new { actions = $"[{{\"groupId\":\"{c.Group}\",\"actionId\":\"{c.Id}\"}}]" });
        var links = await fx.OkAsync("SetActionLinks", new { links = $"[{{\"actionId\":\"{b.Id}\",\"groupId\":\"{b.Group}\",\"branch\":\"{branch}\",\"targetActionId\":\"{c.Id}\"}}]" });
        Assert.Equal(0, links.GetProperty("items")[0].GetProperty("resultCode").GetInt32());
        return (a, b, (c.Id, moved.GetProperty("targetGroupId").GetString()));
    }

    private static string[] Strings(JsonElement array, string property = null) =>
        array.EnumerateArray().Select(e => (property == null ? e : e.GetProperty(property)).GetString()).ToArray();

    [Theory]
    [InlineData("ZenvalorPoster", "WebBrowser", "AvdManager", "navigate", "action|WebBrowser|CMD_NAVIGATE", "CMD_NAVIGATE", "Url")]
    [InlineData("ZenvalorDroid", "AvdManager", "DroidLSPosed", "create device", "action|AvdManager|CreateNew", "CreateNew", "AndroidVersion")]
    public async Task The_catalog_tools_serve_the_catalog_of_the_product(string variant, string present, string absent, string query, string creationTag, string optionTag, string parameter)
    {
        using var product = new ProjectMcpFixture("--ProductVariant=" + variant);

        var categories = Strings((await product.OkAsync("GetActionsCatalog")).GetProperty("categories"), "tag");
        var hits = (await product.OkAsync("FindActions", new { query, maxResults = 50 })).GetProperty("hits").EnumerateArray();
        var schema = await product.OkAsync("GetActionSchema", new { creationTag, optionTag });

        Assert.Contains(present, categories);
        Assert.DoesNotContain(absent, categories);
        Assert.Contains(hits, h => h.GetProperty("creationTag").GetString() == creationTag && h.GetProperty("optionTag").GetString() == optionTag);
        Assert.Contains(parameter, Strings(schema.GetProperty("parameters"), "name"));
    }

    [Fact]
    public async Task Actions_are_added_updated_moved_linked_and_removed()
    {
        var (a, b, c) = await TwoGroupsAsync("OnSuccess");

        var rejected = await fx.CallAsync("UpdateAction", new { actionId = a.Id, groupId = a.Group, creationTag = Pause, parameters = "{\"PauseType\":\"Sometimes\"}" });
        await fx.OkAsync("UpdateAction", new { actionId = a.Id, groupId = a.Group, creationTag = Pause, parameters = "{\"PauseType\":\"Random\",\"MinDelay\":\"1\",\"MaxDelay\":\"3\"}" });
        var details = await fx.OkAsync("GetActionDetails", new { actionId = a.Id, groupId = a.Group });
        await fx.OkAsync("RemoveAction", new { actionId = a.Id, groupId = a.Group });
        var graph = await fx.OkAsync("GetProjectStructure", new { full = "true" });

        Assert.False(rejected.GetProperty("success").GetBoolean());
        Assert.Equal("VALUE_NOT_ALLOWED", rejected.GetProperty("body").GetProperty("validationErrors")[0].GetProperty("code").GetString());
        Assert.Equal("3", details.GetProperty("parameters").GetProperty("MaxDelay").GetString());
        Assert.NotEqual(a.Group, c.Group);
        Assert.Equal(new[] { $"{b.Id} {b.Group}", $"{c.Id} {c.Group}" },
            graph.GetProperty("nodes").EnumerateArray().Select(n => $"{n.GetProperty("actionId")} {n.GetProperty("groupId")}"));
        var link = Assert.Single(graph.GetProperty("links").EnumerateArray());
        Assert.Equal((b.Id, c.Id, "OnSuccess", false), (link.GetProperty("actionId").GetString(), link.GetProperty("targetActionId").GetString(),
            link.GetProperty("branch").GetString(), link.TryGetProperty("implicit", out _)));
    }

    [Fact]
    public async Task The_cursor_marks_where_the_next_action_lands()
    {
        await fx.OkAsync("CreateProject");
        var a = await AddAsync(Pause, ConstantPause);
        var b = await AddAsync(Pause, ConstantPause);
        var atLast = await fx.OkAsync("GetCursor");

        await fx.OkAsync("SetCursor", new { actionId = a.Id, groupId = a.Group });
        var c = await AddAsync(Pause, ConstantPause);
        var nodes = (await fx.OkAsync("GetProjectStructure", new { groupId = a.Group })).GetProperty("nodes");

        Assert.Equal(b.Id, atLast.GetProperty("actionId").GetString());
        Assert.Equal(new[] { a.Id, c.Id, b.Id }, Strings(nodes, "actionId"));
        Assert.Contains("missing", await fx.FailAsync("SetCursor", new { actionId = "missing" }));
    }

    [Fact]
    public async Task Executing_an_action_reports_its_status_logs_and_last_error()
    {
        await fx.OkAsync("CreateProject");
        var check = await AddAsync("action|Logic|If", "{\"Expression\":\"{-Variable.Counter-} < 5\"}");
        var next = await AddAsync(Pause, ConstantPause);

        var failed = await fx.OkAsync("ExecuteAction", new { actionId = check.Id, groupId = check.Group });
        var status = await fx.OkAsync("GetExecuteActionStatus", new { actionId = check.Id });
        var notRun = await fx.OkAsync("GetExecuteActionStatus", new { actionId = next.Id });
        var lastError = await fx.OkAsync("GetLastError");
        var errors = (await fx.OkAsync("GetExecutionLogs", new { logLevel = 4 })).GetProperty("logs");
        await fx.OkAsync("AddVariables", new { variables = "[{\"name\":\"Counter\",\"defaultValue\":\"0\"}]" });
        var succeeded = await fx.OkAsync("ExecuteAction", new { actionId = check.Id, groupId = check.Group });
        var infos = (await fx.OkAsync("GetExecutionLogs", new { logLevel = 1 })).GetProperty("logs");

        Assert.Equal(("Fail", "Fail", "NotExecuted"), (failed.GetProperty("executeStatus").GetString(),
            status.GetProperty("executeStatus").GetString(), notRun.GetProperty("executeStatus").GetString()));
        Assert.Equal(check.Id, lastError.GetProperty("actionId").GetString());
        Assert.Contains("'Counter' does not exist", lastError.GetProperty("lastError").GetString());
        Assert.Equal(lastError.GetProperty("lastError").GetString(), Assert.Single(errors.EnumerateArray()).GetProperty("message").GetString());
        Assert.Equal(("Success", next.Id), (succeeded.GetProperty("executeStatus").GetString(), succeeded.GetProperty("successActionId").GetString()));
        Assert.Equal(new[] { "action|Logic|If (If) executed." }, Strings(infos, "message"));
    }

    [Fact]
    public async Task The_project_graph_is_read_by_tiers_and_navigated()
    {
        var (a, b, c) = await TwoGroupsAsync("OnError");

        var info = await fx.OkAsync("GetProjectInfo");
        var overview = await fx.OkAsync("GetProjectStructure");
        var drill = await fx.OkAsync("GetProjectStructure", new { groupId = a.Group });
        var path = await fx.OkAsync("FindPath", new { fromActionId = a.Id, toActionId = c.Id });
        var connections = await fx.OkAsync("GetActionConnections", new { actionId = b.Id });

        Assert.Equal(("New project", false, true), (info.GetProperty("projectName").GetString(), info.GetProperty("isZDroid").GetBoolean(), info.GetProperty("hasUnsavedChanges").GetBoolean()));
        Assert.Equal(JsonValueKind.Null, info.GetProperty("fileHash").ValueKind);
        Assert.Equal((2, 3, a.Id), (overview.GetProperty("groups").GetArrayLength(), overview.GetProperty("summary").GetProperty("actionCount").GetInt32(), overview.GetProperty("startActionId").GetString()));
        Assert.False(overview.TryGetProperty("nodes", out _));
        Assert.Equal(new[] { a.Id, b.Id }, Strings(drill.GetProperty("nodes"), "actionId"));
        Assert.Equal(new[] { $"{a.Id} ", $"{b.Id} OnSuccess", $"{c.Id} OnError" },
            path.GetProperty("steps").EnumerateArray().Select(s => $"{s.GetProperty("actionId")} {s.GetProperty("branch")}"));
        Assert.Equal($"{a.Id} OnSuccess True", string.Join(",", connections.GetProperty("incoming").EnumerateArray().Select(e => $"{e.GetProperty("actionId")} {e.GetProperty("branch")} {e.GetProperty("implicit")}")));
        Assert.Equal($"{c.Id} OnError", string.Join(",", connections.GetProperty("outgoing").EnumerateArray().Select(e => $"{e.GetProperty("actionId")} {e.GetProperty("branch")}")));
    }

    [Fact]
    public async Task Ping_product_version_and_recording_reach_the_host()
    {
        await fx.OkAsync("Ping");
        var version = await fx.OkAsync("GetProductVersion");
        await fx.OkAsync("SetRecording", new { isRecording = "true" });
        var recording = await fx.OkAsync("GetRecording");
        var refused = await fx.FailAsync("SetRecording", new { isRecording = "maybe" });
        await fx.OkAsync("SetRecording", new { isRecording = "false" });

        Assert.Equal(("7.8.2.0", "ZenvalorPoster"), (version.GetProperty("productVersion").GetString(), version.GetProperty("productVariant").GetString()));
        Assert.True(recording.GetProperty("isRecording").GetBoolean());
        Assert.Contains("'maybe'", refused);
        Assert.False((await fx.OkAsync("GetRecording")).GetProperty("isRecording").GetBoolean());
    }

    [Fact]
    public async Task Projects_are_created_saved_opened_started_and_stopped()
    {
        var dir = Directory.CreateTempSubdirectory("project-mcp").FullName;
        await fx.OkAsync("CreateProject");
        var unnamed = await fx.FailAsync("SaveProject");
        var saved = await fx.OkAsync("SaveProject", new { path = Path.Combine(dir, "bot.txt") });
        var clean = await fx.OkAsync("GetProjectInfo");
        await AddAsync(Pause, ConstantPause);
        var edited = await fx.OkAsync("GetProjectInfo");
        var opened = await fx.OkAsync("OpenProject", new { path = saved.GetProperty("projectPath").GetString() });
        var empty = await fx.FailAsync("StartProject");
        await AddAsync(Pause, ConstantPause);
        var started = await fx.OkAsync("StartProject");
        await fx.OkAsync("StopProject");
        var logs = (await fx.OkAsync("GetExecutionLogs")).GetProperty("logs");

        Assert.Contains("path is required", unnamed);
        Assert.Equal((Path.Combine(dir, "bot.zp"), "7.8.2.0"), (saved.GetProperty("projectPath").GetString(), saved.GetProperty("projectVersion").GetString()));
        Assert.Matches("^[0-9a-f]{64}$", saved.GetProperty("fileHash").GetString());
        Assert.Equal((false, saved.GetProperty("fileHash").GetString()), (clean.GetProperty("hasUnsavedChanges").GetBoolean(), clean.GetProperty("fileHash").GetString()));
        Assert.Equal((true, JsonValueKind.Null), (edited.GetProperty("hasUnsavedChanges").GetBoolean(), edited.GetProperty("fileHash").ValueKind));
        Assert.Equal(("bot", saved.GetProperty("fileHash").GetString()), (opened.GetProperty("projectName").GetString(), opened.GetProperty("fileHash").GetString()));
        Assert.Contains("no actions", empty);
        Assert.True(started.GetProperty("started").GetBoolean());
        Assert.Equal(new[] { "Project started.", "action|Logic|Pause (Pause) executed.", "Project finished.", "Project stopped." }, Strings(logs, "message"));
        Directory.Delete(dir, true);
    }

    [Fact]
    public async Task Lists_and_their_items_are_managed()
    {
        await fx.OkAsync("CreateProject");
        var added = await fx.OkAsync("AddLists", new { lists = "[{\"name\":\"Emails\"},{\"name\":\"Emails\"}]" });
        await fx.OkAsync("AddListItems", new { name = "Emails", items = "[\"a@x\",\"b@x\",\"c@x\"]" });
        var page = await fx.OkAsync("GetListItems", new { name = "Emails", skip = 1, take = 1 });
        await fx.OkAsync("UpdateLists", new { lists = "[{\"name\":\"Emails\",\"newName\":\"Mails\",\"splitter\":\";\"}]" });
        var lists = (await fx.OkAsync("GetLists")).GetProperty("lists");
        var removed = await fx.OkAsync("RemoveLists", new { names = "[\"Mails\",\"Nope\"]" });

        Assert.Equal(new[] { 0, 2 }, added.GetProperty("items").EnumerateArray().Select(i => i.GetProperty("resultCode").GetInt32()));
        Assert.Equal(new[] { "b@x" }, Strings(page.GetProperty("items")));
        Assert.Equal(3, page.GetProperty("totalCount").GetInt32());
        var list = Assert.Single(lists.EnumerateArray());
        Assert.Equal(("Mails", ";", 3), (list.GetProperty("name").GetString(), list.GetProperty("splitter").GetString(), list.GetProperty("defaultItems").GetArrayLength()));
        Assert.Equal(new[] { 0, 2 }, removed.GetProperty("items").EnumerateArray().Select(i => i.GetProperty("resultCode").GetInt32()));
        Assert.Empty((await fx.OkAsync("GetLists")).GetProperty("lists").EnumerateArray());
    }

    [Fact]
    public async Task Tables_their_columns_and_rows_are_managed()
    {
        await fx.OkAsync("CreateProject");
        await fx.OkAsync("AddTables", new { tables = "[{\"name\":\"Products\",\"colSeparator\":\",\",\"isFirstRowContainsHeaders\":true,\"defaultItems\":[[\"Title\",\"Price\"]]}]" });
        await fx.OkAsync("AddTableRow", new { name = "Products", values = "[\"Pen\",\"2\"]" });
        var column = await fx.OkAsync("AddTableColumn", new { name = "Products" });
        var columns = await fx.OkAsync("GetTableColumns", new { name = "Products" });
        var rows = await fx.OkAsync("GetTableRows", new { name = "Products" });
        await fx.OkAsync("UpdateTables", new { tables = "[{\"name\":\"Products\",\"newName\":\"Goods\",\"rowSeparator\":\"|\",\"defaultItems\":[[\"Title\",\"Price\"],[\"Ink\",\"3\"]]}]" });
        var tables = (await fx.OkAsync("GetTables")).GetProperty("tables");
        await fx.OkAsync("RemoveTables", new { names = "[\"Goods\"]" });

        Assert.Equal("C", column.GetProperty("column").GetString());
        Assert.Equal(new[] { "A", "B", "C" }, Strings(columns.GetProperty("columns")));
        Assert.True(columns.GetProperty("hasHeaders").GetBoolean());
        Assert.Equal(new[] { "Title", "Price", "" }, Strings(columns.GetProperty("columnHeaders")));
        Assert.Equal(new[] { "Pen", "2", "" }, Strings(Assert.Single(rows.GetProperty("rows").EnumerateArray())));
        Assert.Equal(1, rows.GetProperty("totalCount").GetInt32());
        var table = Assert.Single(tables.EnumerateArray());
        Assert.Equal(("Goods", "Title,Price|Ink,3"), (table.GetProperty("name").GetString(), table.GetProperty("defaultItems").GetString()));
        Assert.Contains("'Goods' was not found", await fx.FailAsync("GetTableRows", new { name = "Goods" }));
    }

    [Fact]
    public async Task Variables_and_their_values_are_managed()
    {
        await fx.OkAsync("CreateProject");
        await fx.OkAsync("AddVariables", new { variables = "[{\"name\":\"Url\",\"defaultValue\":\"a\"},{\"name\":\"Count\"}]" });
        await fx.OkAsync("SetVariableValue", new { name = "Url", value = "b" });
        var value = await fx.OkAsync("GetVariableValue", new { name = "Url" });
        await fx.OkAsync("UpdateVariables", new { variables = "[{\"name\":\"Url\",\"newName\":\"Link\",\"comment\":\"start page\"}]" });
        var renamed = await fx.OkAsync("GetVariableValue", new { name = "Link" });
        await fx.OkAsync("RemoveVariables", new { names = "[\"Count\"]" });
        var variables = await fx.OkAsync("GetVariables");

        Assert.Equal(("b", "a"), (value.GetProperty("value").GetString(), value.GetProperty("defaultValue").GetString()));
        Assert.Equal("b", renamed.GetProperty("value").GetString());
        var variable = Assert.Single(variables.GetProperty("variables").EnumerateArray());
        Assert.Equal(("Link", "start page", "UserDefined"), (variable.GetProperty("name").GetString(), variable.GetProperty("comment").GetString(), variable.GetProperty("group").GetString()));
        Assert.Contains("'Url' was not found", await fx.FailAsync("SetVariableValue", new { name = "Url", value = "c" }));
    }

    [Fact]
    public async Task Google_spreadsheets_are_managed()
    {
        await fx.OkAsync("CreateProject");
        await fx.OkAsync("AddGoogleSpreadsheets", new { googleSpreadsheets = "[{\"name\":\"Sales\",\"bindedURL\":\"https://sheets.example/1\"},{\"name\":\"Stock\"}]" });
        var updated = await fx.OkAsync("UpdateGoogleSpreadsheets", new { googleSpreadsheets = "[{\"name\":\"Sales\",\"syncWithGoogle\":true},{\"name\":\"Nope\"}]" });
        await fx.OkAsync("RemoveGoogleSpreadsheets", new { names = "[\"Stock\"]" });
        var sheets = (await fx.OkAsync("GetGoogleSpreadsheets")).GetProperty("googleSpreadsheets");

        Assert.Equal(new[] { 0, 2 }, updated.GetProperty("items").EnumerateArray().Select(i => i.GetProperty("resultCode").GetInt32()));
        var sheet = Assert.Single(sheets.EnumerateArray());
        Assert.Equal(("Sales", "https://sheets.example/1", true), (sheet.GetProperty("name").GetString(), sheet.GetProperty("bindedURL").GetString(), sheet.GetProperty("syncWithGoogle").GetBoolean()));
    }

    [Fact]
    public async Task GetCodeApi_describes_the_types_that_user_code_works_with()
    {
        var index = await fx.OkAsync("GetCodeApi");
        var tab = await fx.OkAsync("GetCodeApi", new { typeName = "CyneRex.CommandCenter.Tab" });
        var unknown = await fx.FailAsync("GetCodeApi", new { typeName = "Nope" });

        Assert.Equal(new[] { "Instance", "Tab", "HtmlElement", "IZenvalorPosterProjectModel", "IZenvalorTable" }, Strings(index.GetProperty("types"), "name"));
        Assert.Contains("void Navigate(string url, string referrer = \"\")", Strings(tab.GetProperty("members"), "signature"));
        Assert.Contains("GetCodeApi()", unknown);
    }
}
