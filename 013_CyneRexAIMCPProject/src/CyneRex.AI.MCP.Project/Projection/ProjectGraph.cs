/*
 * Indexes a project structure for navigation queries. The constructor builds a dictionary from
 * action id to action and two lookups of links, one by source and one by target. FindPath runs a
 * breadth-first search along outgoing links. GetConnections reports one action's incoming and
 * outgoing links together with group ids. Nothing changes after construction.
 */
using CyneRex.AI.MCP.Project.Abstractions.DTOs;

namespace CyneRex.AI.MCP.Project.Projection;

internal sealed class ProjectGraph
{
    /// <summary>
    /// Holds only actions with a non-null id; when an id repeats, the later action overwrites the
    /// earlier one.
    /// </summary>
    private readonly Dictionary<string, ActionInfo> _nodesById;
    private readonly ILookup<string, ActionLink> _outgoing;
    private readonly ILookup<string, ActionLink> _incoming;
    private readonly string? _startActionId;

    public ProjectGraph(GetProjectStructureResult structure)
    {
        var nodes = structure?.Actions ?? [];
        var links = structure?.Links ?? [];
        _nodesById = new Dictionary<string, ActionInfo>();
        foreach (var node in nodes)
            if (node?.ActionId is not null) _nodesById[node.ActionId] = node;
        // Outgoing links need both ends; incoming links need only a target, so a link with a null
        // source can still appear among the incoming entries.
        _outgoing = links.Where(e => e?.ActionId is not null && e.TargetActionId is not null).ToLookup(e => e.ActionId!);
        _incoming = links.Where(e => e?.TargetActionId is not null).ToLookup(e => e.TargetActionId!);
        _startActionId = structure?.StartActionId;
    }

    /// <summary>
    /// A null id returns false instead of reaching the dictionary.
    /// </summary>
    public bool Contains(string? actionId)
        => actionId is not null && _nodesById.ContainsKey(actionId);

    public sealed class PathStep
    {
        public string? ActionId { get; set; }
        public string? GroupId { get; set; }
        public string? Branch { get; set; }
        public bool Implicit { get; set; }
    }

    public sealed class PathResult
    {
        public bool Found { get; set; }
        public List<PathStep> Steps { get; set; } = new();
    }

    /// <summary>
    /// Because the search is breadth-first, the path found uses the fewest links. Equal ids return
    /// a single step without consulting the graph. When the ids differ, fromActionId must be
    /// non-null, and an unknown start id simply finds nothing.
    /// </summary>
    public PathResult FindPath(string? fromActionId, string? toActionId)
    {
        var result = new PathResult();
        if (fromActionId == toActionId)
        {
            result.Found = true;
            result.Steps.Add(NewStep(fromActionId, null, false));
            return result;
        }

        // Maps each reached id to its parent and the link used to reach it. Being present here
        // marks an id as visited, so each id is queued once and cycles end.
        var prev = new Dictionary<string, (string? Parent, ActionLink? Via)>();
        var queue = new Queue<string>();
        queue.Enqueue(fromActionId!);
        prev[fromActionId!] = (null, null);
        var found = false;

        while (queue.Count > 0)
        {
            var current = queue.Dequeue();
            if (current == toActionId) { found = true; break; }
            foreach (var outEdge in _outgoing[current])
            {
                var target = outEdge.TargetActionId!;
                if (!prev.ContainsKey(target))
                {
                    prev[target] = (current, outEdge);
                    queue.Enqueue(target);
                }
            }
        }

        // A target that is not a known action can still be reached through links; its steps then
        // carry a null GroupId.
        if (!found && !prev.ContainsKey(toActionId!)) return result;

        var chain = new List<PathStep>();
        // Follows parent pointers from the target back to the start, whose parent is null, then
        // reverses them. Example: links A->B "Next" and B->C "OnError" yield C, B, A, reversed to
        // A, B(Next), C(OnError), where A has a null Branch.
        string? cur = toActionId;
        while (cur is not null)
        {
            var (parent, via) = prev[cur];
            // Each step's Branch and Implicit describe the link that enters that step.
            chain.Add(NewStep(cur, via?.Branch, via?.IsImplicit == true));
            cur = parent;
        }
        chain.Reverse();
        result.Found = true;
        result.Steps = chain;
        return result;
    }

    public sealed class ConnectionEdge
    {
        public string? Branch { get; set; }
        public string? ActionId { get; set; }
        public string? GroupId { get; set; }
        public bool Implicit { get; set; }
    }

    public sealed class ConnectionsResult
    {
        public bool Found { get; set; }
        public string? ActionId { get; set; }
        public string? GroupId { get; set; }
        public bool IsStart { get; set; }
        public List<ConnectionEdge> Outgoing { get; set; } = new();
        public List<ConnectionEdge> Incoming { get; set; } = new();
    }

    public ConnectionsResult GetConnections(string? actionId)
    {
        var result = new ConnectionsResult { ActionId = actionId };
        // An unknown id returns Found=false with empty lists.
        if (!_nodesById.TryGetValue(actionId!, out var node))
            return result;

        result.Found = true;
        result.GroupId = node.GroupId;
        // An action counts as the start either through its own flag or by matching the structure's
        // StartActionId.
        result.IsStart = node.IsStart || actionId == _startActionId;

        foreach (var edge in _outgoing[actionId!])
            result.Outgoing.Add(new ConnectionEdge { Branch = edge.Branch, ActionId = edge.TargetActionId, GroupId = GroupOf(edge.TargetActionId), Implicit = edge.IsImplicit });
        foreach (var edge in _incoming[actionId!])
            result.Incoming.Add(new ConnectionEdge { Branch = edge.Branch, ActionId = edge.ActionId, GroupId = edge.GroupId, Implicit = edge.IsImplicit });

        return result;
    }

    private string? GroupOf(string? actionId)
        => actionId is not null && _nodesById.TryGetValue(actionId, out var node) ? node.GroupId : null;

    private PathStep NewStep(string? actionId, string? branch, bool isImplicit)
    {
        // The lookup result is ignored; an unknown id gives a null node and so a null GroupId.
        _nodesById.TryGetValue(actionId!, out var node);
        return new PathStep { ActionId = actionId, GroupId = node?.GroupId, Branch = branch, Implicit = isImplicit };
    }
}
