// Stand-in for the desktop ProjectMaker's open project, behind its NeuroBot HTTP API (see Program.cs).
// One project is held in memory: groups of actions (cubes) with their OnSuccess/OnError links, the start
// link and the editor cursor, lists, tables, variables and Google spreadsheets. 014's ProjectGraphBuilder
// builds its project structure. A project file is the project as JSON; its identity is the SHA-256 of the
// file's bytes. The automation engine is not rebuilt: executing an action substitutes its {-Variable.X-}
// macros, fails when a variable does not exist, logs the outcome and follows the action's links.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
using CyneRex.AI.MCP.Project.Abstractions.DTOs;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;
using CyneRex.AI.MCP.Project.Abstractions.Enums;
using CyneRex.AI.MCP.Project.Abstractions.Graph;
using LogLevel = CyneRex.AI.MCP.Project.Abstractions.Enums.LogLevel;

class ProjectMaker
{
    private readonly string _variant, _version, _extension;
    private readonly bool _isRealPhone;
    private Project _project;
    private string _path;
    private bool _dirty;
    private DateTimeOffset _lastModified;
    private (string GroupId, string ActionId)? _cursor;
    private bool _recording;
    private readonly List<LogInfo> _logs = new();
    private GetLastErrorResult _lastError;
    private readonly Dictionary<string, ExecuteActionStatusResult> _statuses = new();
    private readonly Dictionary<string, string> _values = new();
    private readonly object _lock = new();

    public ProjectMaker(IConfiguration configuration)
    {
        _variant = configuration["ProductVariant"];
        _version = configuration["ProductVersion"];
        _extension = configuration["ProjectExtension"];
        _isRealPhone = configuration.GetValue<bool>("IsRealPhone");
        Load(new Project { Id = Guid.NewGuid().ToString(), Name = "New project" }, null);
    }

    public object Locked(Func<object> handle)
    {
        lock (_lock) return handle();
    }

    private static T Fail<T>(string error) where T : ResultBase, new() => new T { ResultCode = ResultCode.Failed, Error = error };

    private void Changed()
    {
        _dirty = true;
        _lastModified = DateTimeOffset.UtcNow;
    }

    private void Load(Project project, string path)
    {
        _project = project;
        _path = path;
        _dirty = false;
        _lastModified = DateTimeOffset.UtcNow;
        _cursor = null;
        _logs.Clear();
        _lastError = null;
        _statuses.Clear();
        _values.Clear();
    }

    // Product ----------------------------------------------------------------------------------------------

    public object GetProductVersion() => new GetProductVersionResult { ProductVariant = _variant, ProductVersion = _version };

    public object GetRecording() => new GetRecordingResult { IsRecording = _recording };

    public object SetRecording(SetRecordingInput input)
    {
        _recording = input.IsRecording;
        return new SetRecordingResult();
    }

    // Actions ----------------------------------------------------------------------------------------------

    private (Group Group, ProjectAction Action) Find(string actionId, string groupId = null)
    {
        foreach (var group in _project.Groups)
        {
            if (!string.IsNullOrEmpty(groupId) && group.Id != groupId) continue;
            var action = group.Actions.FirstOrDefault(a => a.Id == actionId);
            if (action != null) return (group, action);
        }
        return (null, null);
    }

    private static string NotFound(string actionId, string groupId) =>
        $"Action '{actionId}' was not found{(string.IsNullOrEmpty(groupId) ? "" : $" in group '{groupId}'")}.";

    private Group NewGroup()
    {
        var group = new Group { Id = Guid.NewGuid().ToString(), X = 50 + 300 * _project.Groups.Count, Y = 50 };
        _project.Groups.Add(group);
        return group;
    }

    /// <summary>The "groupId|actionId" form of a link target given either that way or as a bare actionId; null when it names no action.</summary>
    private string LinkTarget(string target)
    {
        var (group, action) = Find(target.Substring(target.IndexOf('|') + 1));
        return action == null ? null : group.Id + "|" + action.Id;
    }

    private string TargetId(string raw) => string.IsNullOrEmpty(raw) ? null : LinkTarget(raw)?.Split('|')[1];

    public object AddAction(AddActionInput input)
    {
        var action = new ProjectAction { Id = Guid.NewGuid().ToString() };
        Assign(action, input);
        action.OnSuccessRaw = string.IsNullOrEmpty(input.SuccesLink) ? null : LinkTarget(input.SuccesLink);
        action.OnErrorRaw = string.IsNullOrEmpty(input.FailLink) ? null : LinkTarget(input.FailLink);

        // A new action lands after the cursor, or in a new group when there is none.
        var (group, anchor) = _cursor is { } c ? Find(c.ActionId, c.GroupId) : (null, null);
        if (group == null) (group = NewGroup()).Actions.Add(action);
        else group.Actions.Insert(group.Actions.IndexOf(anchor) + 1, action);

        if (TargetId(_project.StartRaw) == null) _project.StartRaw = group.Id + "|" + action.Id;
        _cursor = (group.Id, action.Id);
        Changed();
        return new AddActionResult { ActionId = action.Id, GroupId = group.Id };
    }

    private static void Assign(ProjectAction action, AddActionInput input)
    {
        action.CreationTag = input.CreationTag;
        action.OptionTag = input.OptionTag;
        action.Parameters = new Dictionary<string, string>(input.Parameters ?? new Dictionary<string, string>());
        action.Results = new Dictionary<string, string>(input.Results ?? new Dictionary<string, string>());
        action.Bindings = input.Bindings;
    }

    public object UpdateAction(UpdateActionInput input)
    {
        var (_, action) = Find(input.ActionId, input.GroupId);
        if (action == null) return Fail<UpdateActionResult>(NotFound(input.ActionId, input.GroupId));
        Assign(action, input);
        Changed();
        return new UpdateActionResult();
    }

    public object RemoveAction(RemoveActionInput input)
    {
        var (group, action) = Find(input.ActionId, input.GroupId);
        if (action == null) return Fail<RemoveActionResult>(NotFound(input.ActionId, input.GroupId));
        var index = group.Actions.IndexOf(action);
        group.Actions.Remove(action);
        if (group.Actions.Count == 0) _project.Groups.Remove(group);
        if (_cursor?.ActionId == action.Id)
            _cursor = index > 0 ? (group.Id, group.Actions[index - 1].Id) : null;
        Changed();
        return new RemoveActionResult();
    }

    public object MoveActionsToGroup(MoveActionsToGroupInput input)
    {
        var refs = input.Actions ?? new List<ActionRef>();
        if (refs.Count == 0) return Fail<MoveActionsToGroupResult>("No actions to move.");
        var moved = new List<(Group Group, ProjectAction Action)>();
        foreach (var r in refs)
        {
            var found = Find(r.ActionId, r.GroupId);
            if (found.Action == null) return Fail<MoveActionsToGroupResult>(NotFound(r.ActionId, r.GroupId));
            moved.Add(found);
        }
        var target = string.IsNullOrEmpty(input.TargetGroupId) ? null : _project.Groups.FirstOrDefault(g => g.Id == input.TargetGroupId);
        if (!string.IsNullOrEmpty(input.TargetGroupId) && target == null)
            return Fail<MoveActionsToGroupResult>($"Group '{input.TargetGroupId}' was not found.");
        var anchor = string.IsNullOrEmpty(input.AfterActionId) ? null : target?.Actions.FirstOrDefault(a => a.Id == input.AfterActionId);
        if (!string.IsNullOrEmpty(input.AfterActionId) && (anchor == null || moved.Any(m => m.Action == anchor)))
            return Fail<MoveActionsToGroupResult>($"Action '{input.AfterActionId}' is not a fixed action of the target group.");

        target ??= NewGroup();
        foreach (var (group, action) in moved) group.Actions.Remove(action);
        target.Actions.InsertRange(anchor == null ? target.Actions.Count : target.Actions.IndexOf(anchor) + 1, moved.Select(m => m.Action));
        _project.Groups.RemoveAll(g => g.Actions.Count == 0);
        _cursor = (target.Id, moved[^1].Action.Id);
        Changed();
        return new MoveActionsToGroupResult
        {
            TargetGroupId = target.Id,
            MovedActions = moved.Select(m => new ActionRef { GroupId = target.Id, ActionId = m.Action.Id }).ToList(),
        };
    }

    public object SetActionLinks(SetActionLinksInput input)
    {
        var items = Batch(input.Links ?? new List<ActionLink>(), l => l.ActionId, link =>
        {
            var (_, action) = Find(link.ActionId, link.GroupId);
            if (action == null) return NotFound(link.ActionId, link.GroupId);
            if (link.Branch != "OnSuccess" && link.Branch != "OnError") return $"Branch '{link.Branch}' is neither OnSuccess nor OnError.";
            string raw = null;
            if (!string.IsNullOrEmpty(link.TargetActionId) && (raw = LinkTarget(link.TargetActionId)) == null)
                return $"Target action '{link.TargetActionId}' was not found.";
            if (link.Branch == "OnSuccess") action.OnSuccessRaw = raw;
            else action.OnErrorRaw = raw;
            Changed();
            return null;
        });
        return new SetActionLinksResult { Items = items };
    }

    public object GetActionDetails(GetActionDetailsInput input)
    {
        var (group, action) = Find(input.ActionId, input.GroupId);
        if (action == null) return Fail<GetActionDetailsResult>(NotFound(input.ActionId, input.GroupId));
        var structure = Structure();
        return new GetActionDetailsResult
        {
            ActionId = action.Id,
            GroupId = group.Id,
            CreationTag = action.CreationTag,
            OptionTag = action.OptionTag,
            Parameters = action.Parameters,
            Results = action.Results,
            FinderType = action.Bindings?.Discriminator,
            Finder = action.Bindings == null ? null : Finder(action.Bindings),
            Links = structure.Links.Where(l => l.ActionId == action.Id).ToList(),
        };
    }

    private static IDictionary<string, object> Finder(BindingsInput bindings)
    {
        var finder = (bindings.Scalars ?? new Dictionary<string, string>()).ToDictionary(s => s.Key, s => (object)s.Value);
        foreach (var nested in bindings.NestedArrays ?? new Dictionary<string, IList<IDictionary<string, string>>>())
            finder[nested.Key] = nested.Value;
        return finder;
    }

    // Cursor -----------------------------------------------------------------------------------------------

    public object GetCursor() => _cursor is { } c
        ? new GetCursourResult { ActionId = c.ActionId, GroupId = c.GroupId }
        : Fail<GetCursourResult>("The cursor is not set.");

    public object SetCursor(SetCursorInput input)
    {
        var (group, action) = Find(input.ActionId, input.GroupId);
        if (action == null) return Fail<SetCursourResult>(NotFound(input.ActionId, input.GroupId));
        _cursor = (group.Id, action.Id);
        return new SetCursourResult();
    }

    // Structure --------------------------------------------------------------------------------------------

    private GetProjectStructureResult Structure()
    {
        var groupById = _project.Groups.SelectMany(g => g.Actions.Select(a => (a.Id, GroupId: g.Id))).ToDictionary(p => p.Id, p => p.GroupId);
        var groups = _project.Groups.Select(g => new GraphSourceGroup
        {
            GroupId = g.Id,
            X = g.X,
            Y = g.Y,
            Actions = g.Actions.Select((a, i) => new GraphSourceAction
            {
                ActionId = a.Id,
                Type = a.CreationTag,
                OptionTag = a.OptionTag,
                OnSuccessRaw = a.OnSuccessRaw,
                OnErrorRaw = a.OnErrorRaw,
                ImplicitNextId = i + 1 < g.Actions.Count ? g.Actions[i + 1].Id : null,
            }).ToList(),
        }).ToList();
        return ProjectGraphBuilder.Build(groups, groupById, _project.StartRaw);
    }

    public object GetProjectStructure(GetProjectStructureInput input)
    {
        var structure = Structure();
        if (string.IsNullOrEmpty(input.GroupId)) return structure;
        if (_project.Groups.All(g => g.Id != input.GroupId))
            return Fail<GetProjectStructureResult>($"Group '{input.GroupId}' was not found.");
        structure.Actions = structure.Actions.Where(a => a.GroupId == input.GroupId).ToArray();
        structure.Links = structure.Links.Where(l => l.GroupId == input.GroupId).ToList();
        return structure;
    }

    // Execution --------------------------------------------------------------------------------------------

    private void Log(LogLevel level, string message, string actionId = null, string groupId = null) =>
        _logs.Add(new LogInfo { ActionId = actionId, GroupId = groupId, TimeStamp = DateTimeOffset.UtcNow, Level = level, Message = message });

    private ExecuteActionStatusResult Execute(Group group, ProjectAction action)
    {
        var missing = action.Parameters.Values
            .SelectMany(v => Regex.Matches(v ?? "", @"\{-Variable\.([^{}]+?)-\}").Select(m => m.Groups[1].Value))
            .FirstOrDefault(name => _project.Variables.All(v => v.Name != name));
        var links = Structure().Links.Where(l => l.ActionId == action.Id).ToList();
        var status = new ExecuteActionStatusResult
        {
            ExecuteStatus = missing == null ? ExecuteActionStatus.Success : ExecuteActionStatus.Fail,
            SuccessActionId = links.FirstOrDefault(l => l.Branch == "OnSuccess")?.TargetActionId,
            FailActionId = links.FirstOrDefault(l => l.Branch == "OnError")?.TargetActionId,
        };
        _statuses[action.Id] = status;
        if (missing == null)
        {
            Log(LogLevel.Info, $"{action.CreationTag} ({action.OptionTag}) executed.", action.Id, group.Id);
        }
        else
        {
            var error = $"{action.CreationTag} ({action.OptionTag}) failed: the variable '{missing}' does not exist.";
            Log(LogLevel.Error, error, action.Id, group.Id);
            _lastError = new GetLastErrorResult { ActionId = action.Id, GroupId = group.Id, LastError = error };
        }
        return status;
    }

    public object ExecuteAction(ExecuteActionInput input)
    {
        var (group, action) = Find(input.ActionId, input.GroupId);
        if (action == null) return Fail<ExecuteActionResult>(NotFound(input.ActionId, input.GroupId));
        var status = Execute(group, action);
        return new ExecuteActionResult { ExecuteStatus = status.ExecuteStatus, SuccessActionId = status.SuccessActionId, FailActionId = status.FailActionId };
    }

    public object GetExecuteActionStatus(ExecuteActionStatusInput input)
    {
        var (_, action) = Find(input.ActionId, input.GroupId);
        if (action == null) return Fail<ExecuteActionStatusResult>(NotFound(input.ActionId, input.GroupId));
        return _statuses.TryGetValue(action.Id, out var status) ? status : new ExecuteActionStatusResult { ExecuteStatus = ExecuteActionStatus.NotExecuted };
    }

    public object GetExecutionLogs(GetExecutionLogsInput input) => new GetExecutionLogsResult
    {
        Logs = _logs.Where(l => (l.Level & input.LogLevel) != 0).Skip(input.SkipCount).Take(input.MaxCount).ToArray(),
    };

    public object GetLastError() => _lastError ?? new GetLastErrorResult();

    /// <summary>Runs the project from its start along the links that each outcome takes, each action once.</summary>
    public object StartProject(StartProjectInput input)
    {
        var next = TargetId(_project.StartRaw);
        if (next == null) return Fail<StartProjectResult>("The project has no actions to run.");
        Log(LogLevel.Info, "Project started.");
        var visited = new HashSet<string>();
        while (next != null && visited.Add(next))
        {
            var (group, action) = Find(next);
            var status = Execute(group, action);
            next = status.ExecuteStatus == ExecuteActionStatus.Success ? status.SuccessActionId : status.FailActionId;
        }
        Log(LogLevel.Info, "Project finished.");
        return new StartProjectResult { Started = true };
    }

    public object StopProject(StopProjectInput input)
    {
        Log(LogLevel.Info, "Project stopped.");
        return new StopProjectResult();
    }

    // Project files ----------------------------------------------------------------------------------------

    public object GetProjectInfo(GetProjectInfoInput input)
    {
        var file = _dirty || _path == null || !File.Exists(_path) ? null : new FileInfo(_path);
        return new GetProjectInfoResult
        {
            ZenvalorPosterVersion = Version.Parse(_version),
            ProjectName = _project.Name,
            ProjectPath = _path,
            ProjectId = _project.Id,
            LastModified = _lastModified,
            IsZDroid = _variant.Contains("Droid", StringComparison.OrdinalIgnoreCase),
            IsRealPhone = _isRealPhone,
            HasUnsavedChanges = _dirty,
            FileHash = file == null ? null : Hash(file),
            FileSizeBytes = file?.Length,
            LastWriteTimeUtc = file?.LastWriteTimeUtc,
        };
    }

    private static string Hash(FileInfo file) => Convert.ToHexStringLower(SHA256.HashData(File.ReadAllBytes(file.FullName)));

    public object CreateProject(CreateProjectInput input)
    {
        Load(new Project { Id = Guid.NewGuid().ToString(), Name = "New project" }, null);
        return new CreateProjectResult { ProjectName = _project.Name, ProjectId = _project.Id };
    }

    public object SaveProject(SaveProjectInput input)
    {
        var path = string.IsNullOrEmpty(input.Path) ? _path : Path.ChangeExtension(Path.GetFullPath(input.Path), _extension);
        if (path == null) return Fail<SaveProjectResult>("The project has never been saved: a path is required.");
        if (!Directory.Exists(Path.GetDirectoryName(path))) return Fail<SaveProjectResult>($"Directory not found: '{Path.GetDirectoryName(path)}'.");
        _project.Name = Path.GetFileNameWithoutExtension(path);
        _project.Version = _version;
        File.WriteAllBytes(path, JsonSerializer.SerializeToUtf8Bytes(_project));
        _path = path;
        _dirty = false;
        var file = new FileInfo(path);
        return new SaveProjectResult
        {
            ProjectName = _project.Name, ProjectPath = path, FileHash = Hash(file), FileSizeBytes = file.Length,
            LastWriteTimeUtc = file.LastWriteTimeUtc, ProjectVersion = _project.Version,
        };
    }

    public object OpenProject(OpenProjectInput input)
    {
        var path = Path.GetFullPath(input.Path);
        if (!File.Exists(path)) return Fail<OpenProjectResult>($"File not found: '{path}'.");
        Project project;
        try { project = JsonSerializer.Deserialize<Project>(File.ReadAllBytes(path)); }
        catch (JsonException ex) { return Fail<OpenProjectResult>($"'{path}' is not a project file: {ex.Message}"); }
        Load(project, path);
        var file = new FileInfo(path);
        return new OpenProjectResult
        {
            ProjectName = project.Name, ProjectId = project.Id, ProjectPath = path, FileHash = Hash(file),
            FileSizeBytes = file.Length, LastWriteTimeUtc = file.LastWriteTimeUtc, ProjectVersion = project.Version,
        };
    }

    // Lists, tables, variables and Google spreadsheets -----------------------------------------------------

    /// <summary>Per-item outcomes of a batch: each item's operation answers null or the reason it was refused.</summary>
    private static IList<BatchItemOutcome> Batch<T>(IEnumerable<T> items, Func<T, string> name, Func<T, string> apply) =>
        items.Select(item =>
        {
            var error = apply(item);
            return new BatchItemOutcome { Name = name(item), ResultCode = error == null ? ResultCode.Success : ResultCode.Failed, Error = error };
        }).ToList();

    private static string NameOf(object definition) => (string)definition.GetType().GetProperty("Name")!.GetValue(definition);

    private static void CopySetFields<TDef>(TDef from, TDef to)
    {
        foreach (var property in typeof(TDef).GetProperties())
            if (property.Name != "Name" && property.Name != "NewName" && property.GetValue(from) is { } value)
                property.SetValue(to, value);
    }

    private IList<BatchItemOutcome> Add<T>(List<T> store, IEnumerable<T> definitions) => Batch(definitions ?? Array.Empty<T>(), d => NameOf(d), d =>
    {
        if (string.IsNullOrWhiteSpace(NameOf(d))) return "A name is required.";
        if (store.Any(s => NameOf(s) == NameOf(d))) return $"'{NameOf(d)}' already exists.";
        store.Add(d);
        Changed();
        return null;
    });

    /// <summary>Patches the named items with the fields that are set; NewName renames.</summary>
    private IList<BatchItemOutcome> Update<T, TDef>(List<T> store, IEnumerable<TDef> patches, Action<T, TDef> after = null) where T : TDef =>
        Batch(patches ?? Array.Empty<TDef>(), p => NameOf(p), patch =>
        {
            var target = store.FirstOrDefault(s => NameOf(s) == NameOf(patch));
            if (target == null) return $"'{NameOf(patch)}' was not found.";
            var newName = (string)typeof(TDef).GetProperty("NewName")!.GetValue(patch);
            if (!string.IsNullOrEmpty(newName) && newName != NameOf(target) && store.Any(s => NameOf(s) == newName))
                return $"'{newName}' already exists.";
            CopySetFields(patch, target);
            if (!string.IsNullOrEmpty(newName)) typeof(TDef).GetProperty("Name")!.SetValue(target, newName);
            after?.Invoke(target, patch);
            Changed();
            return null;
        });

    private IList<BatchItemOutcome> Remove<T>(List<T> store, IEnumerable<string> names) => Batch(names ?? Array.Empty<string>(), n => n, name =>
    {
        if (store.RemoveAll(s => NameOf(s) == name) == 0) return $"'{name}' was not found.";
        Changed();
        return null;
    });

    public object GetLists() => new GetListsResult { Lists = _project.Lists.ToList<ListDefinition>() };

    public object AddLists(AddListsInput input)
    {
        foreach (var list in input.Lists ?? new List<ListDefinition>()) list.DefaultItems ??= new List<string>();
        return new AddListsResult { Items = Add(_project.Lists, input.Lists) };
    }

    public object UpdateLists(UpdateListsInput input) => new UpdateListsResult { Items = Update(_project.Lists, input.Lists) };

    public object RemoveLists(RemoveListsInput input) => new RemoveListsResult { Items = Remove(_project.Lists, input.Names) };

    public object GetListItems(GetListItemsInput input)
    {
        var list = _project.Lists.FirstOrDefault(l => l.Name == input.Name);
        if (list == null) return Fail<GetListItemsResult>($"List '{input.Name}' was not found.");
        return new GetListItemsResult { Name = list.Name, Items = list.DefaultItems.Skip(input.Skip).Take(input.Take).ToList(), TotalCount = list.DefaultItems.Count };
    }

    public object AddListItems(AddListItemsInput input)
    {
        var list = _project.Lists.FirstOrDefault(l => l.Name == input.Name);
        if (list == null) return Fail<AddListItemsResult>($"List '{input.Name}' was not found.");
        foreach (var item in input.Items ?? Array.Empty<string>()) list.DefaultItems.Add(item);
        Changed();
        return new AddListItemsResult();
    }

    public object GetTables() => new GetTablesResult
    {
        Tables = _project.Tables.Select(t => { t.DefaultItems = t.Flatten(); return (TableDefinition)t; }).ToList(),
    };

    public object AddTables(AddTablesInput input) => new AddTablesResult
    {
        Items = Add(_project.Tables, (input.Tables ?? new List<TableDefinition>()).Select(d => new Table(d))),
    };

    public object UpdateTables(UpdateTablesInput input) => new UpdateTablesResult
    {
        Items = Update<Table, TableDefinition>(_project.Tables, input.Tables, (table, patch) => { if (patch.DefaultItems != null) table.Parse(); }),
    };

    public object RemoveTables(RemoveTablesInput input) => new RemoveTablesResult { Items = Remove(_project.Tables, input.Names) };

    public object GetTableColumns(GetTableColumnsInput input)
    {
        var table = _project.Tables.FirstOrDefault(t => t.Name == input.Name);
        if (table == null) return Fail<GetTableColumnsResult>($"Table '{input.Name}' was not found.");
        var headers = table.IsFirstRowContainsHeaders == true;
        return new GetTableColumnsResult
        {
            Columns = table.Keys(),
            HasHeaders = headers,
            ColumnHeaders = headers ? table.Keys().Select((_, i) => table.Rows.FirstOrDefault()?.ElementAtOrDefault(i) ?? "").ToList() : null,
        };
    }

    public object AddTableColumn(AddTableColumnInput input)
    {
        var table = _project.Tables.FirstOrDefault(t => t.Name == input.Name);
        if (table == null) return Fail<AddTableColumnResult>($"Table '{input.Name}' was not found.");
        table.ColumnCount = table.Keys().Count + 1;
        Changed();
        return new AddTableColumnResult { ColumnName = table.Keys()[^1] };
    }

    public object GetTableRows(GetTableRowsInput input)
    {
        var table = _project.Tables.FirstOrDefault(t => t.Name == input.Name);
        if (table == null) return Fail<GetTableRowsResult>($"Table '{input.Name}' was not found.");
        var keys = table.Keys();
        var rows = table.Rows.Skip(table.IsFirstRowContainsHeaders == true ? 1 : 0).ToList();
        return new GetTableRowsResult
        {
            Columns = keys,
            Rows = rows.Skip(input.Skip).Take(input.Take).Select(r => keys.Select((_, i) => r.ElementAtOrDefault(i) ?? "").ToArray()).ToList(),
            TotalCount = rows.Count,
        };
    }

    public object AddTableRow(AddTableRowInput input)
    {
        var table = _project.Tables.FirstOrDefault(t => t.Name == input.Name);
        if (table == null) return Fail<AddTableRowResult>($"Table '{input.Name}' was not found.");
        table.Rows.Add((input.Values ?? Array.Empty<string>()).ToList());
        Changed();
        return new AddTableRowResult();
    }

    public object GetVariables() => new GetVariablesResult { Variables = _project.Variables.ToList<VariableDefinition>(), TotalCount = _project.Variables.Count };

    public object AddVariables(AddVariablesInput input)
    {
        foreach (var variable in input.Variables ?? new List<VariableDefinition>()) variable.Group ??= "UserDefined";
        return new AddVariablesResult { Items = Add(_project.Variables, input.Variables) };
    }

    public object UpdateVariables(UpdateVariablesInput input) => new UpdateVariablesResult
    {
        Items = Update<VariableDefinition, VariableDefinition>(_project.Variables, input.Variables, (variable, patch) =>
        {
            if (_values.Remove(patch.Name, out var value)) _values[variable.Name] = value;
        }),
    };

    public object RemoveVariables(RemoveVariablesInput input) => new RemoveVariablesResult { Items = Remove(_project.Variables, input.Names) };

    public object GetVariableValue(GetVariableValueInput input)
    {
        var variable = _project.Variables.FirstOrDefault(v => v.Name == input.Name);
        if (variable == null) return Fail<GetVariableValueResult>($"Variable '{input.Name}' was not found.");
        return new GetVariableValueResult { Name = variable.Name, Value = _values.GetValueOrDefault(variable.Name, variable.DefaultValue), DefaultValue = variable.DefaultValue };
    }

    /// <summary>Sets the runtime value of a variable; its default value stays.</summary>
    public object SetVariableValue(SetVariableValueInput input)
    {
        if (_project.Variables.All(v => v.Name != input.Name)) return Fail<SetVariableValueResult>($"Variable '{input.Name}' was not found.");
        _values[input.Name] = input.Value;
        return new SetVariableValueResult();
    }

    public object GetGoogleSpreadsheets() => new GetGoogleSpreadsheetsResult { GoogleSpreadsheets = _project.GoogleSpreadsheets.ToList<GoogleSpreadsheetDefinition>() };

    public object AddGoogleSpreadsheets(AddGoogleSpreadsheetsInput input) =>
        new AddGoogleSpreadsheetsResult { Items = Add(_project.GoogleSpreadsheets, input.GoogleSpreadsheets) };

    public object UpdateGoogleSpreadsheets(UpdateGoogleSpreadsheetsInput input) =>
        new UpdateGoogleSpreadsheetsResult { Items = Update(_project.GoogleSpreadsheets, input.GoogleSpreadsheets) };

    public object RemoveGoogleSpreadsheets(RemoveGoogleSpreadsheetsInput input) =>
        new RemoveGoogleSpreadsheetsResult { Items = Remove(_project.GoogleSpreadsheets, input.Names) };
}

/// <summary>The project as its file holds it.</summary>
class Project
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Version { get; set; }
    /// <summary>The start block's link, "groupId|actionId".</summary>
    public string StartRaw { get; set; }
    public List<Group> Groups { get; set; } = new();
    public List<ListDefinition> Lists { get; set; } = new();
    public List<Table> Tables { get; set; } = new();
    public List<VariableDefinition> Variables { get; set; } = new();
    public List<GoogleSpreadsheetDefinition> GoogleSpreadsheets { get; set; } = new();
}

class Group
{
    public string Id { get; set; }
    public int X { get; set; }
    public int Y { get; set; }
    public List<ProjectAction> Actions { get; set; } = new();
}

class ProjectAction
{
    public string Id { get; set; }
    public string CreationTag { get; set; }
    public string OptionTag { get; set; }
    public Dictionary<string, string> Parameters { get; set; } = new();
    public Dictionary<string, string> Results { get; set; } = new();
    public BindingsInput Bindings { get; set; }
    /// <summary>Explicit link targets, "groupId|actionId"; without OnSuccess the next action of the group follows.</summary>
    public string OnSuccessRaw { get; set; }
    public string OnErrorRaw { get; set; }
}

/// <summary>A table with its rows; DefaultItems is their text, rows split by RowSeparator and cells by ColSeparator.</summary>
class Table : TableDefinition
{
    public List<List<string>> Rows { get; set; } = new();
    public int ColumnCount { get; set; }

    public Table() { }

    public Table(TableDefinition definition)
    {
        foreach (var property in typeof(TableDefinition).GetProperties()) property.SetValue(this, property.GetValue(definition));
        Parse();
    }

    private string ColSep => string.IsNullOrEmpty(ColSeparator) ? ";" : ColSeparator;
    private string RowSep => string.IsNullOrEmpty(RowSeparator) ? "\n" : RowSeparator;

    public void Parse() => Rows = string.IsNullOrEmpty(DefaultItems)
        ? new List<List<string>>()
        : DefaultItems.Replace("\r\n", "\n").Split(RowSep).Select(r => r.Split(ColSep).ToList()).ToList();

    public string Flatten() => string.Join(RowSep, Rows.Select(r => string.Join(ColSep, r)));

    /// <summary>Excel-style column keys: A, B, … Z, AA, …</summary>
    public List<string> Keys() => Enumerable.Range(0, Math.Max(ColumnCount, Rows.Select(r => r.Count).DefaultIfEmpty(0).Max()))
        .Select(i => { var key = ""; for (i++; i > 0; i = (i - 1) / 26) key = (char)('A' + (i - 1) % 26) + key; return key; })
        .ToList();
}
