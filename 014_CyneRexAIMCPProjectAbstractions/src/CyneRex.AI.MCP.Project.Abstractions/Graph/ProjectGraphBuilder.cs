/*
 * Turns raw groups and actions into the flat project structure: one ActionInfo node per action, in
 * group and list order, plus typed transition links. Build resolves the start target and each raw
 * link target through the action-to-group map, and AddLink drops any target that is empty or not
 * in that map. Once every node and link exists, MarkErrorBranch walks the links breadth-first from
 * the OnError targets and flags the nodes it reaches. Only the arguments are read, and ids are
 * matched as plain strings.
 */
using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs;
using CyneRex.AI.MCP.Project.Abstractions.Enums;

namespace CyneRex.AI.MCP.Project.Abstractions.Graph;

/// <summary>
/// Строит плоский граф проекта из исходных групп.
/// Чистый маппинг: никакого IO. Связи сравниваются как обычные строки.
/// </summary>
public static class ProjectGraphBuilder
{
    public static GetProjectStructureResult Build(
        IReadOnlyList<GraphSourceGroup> groups,
        IReadOnlyDictionary<string, string> actionGroupById,
        string startRawTarget)
    {
        // With a null map nothing resolves, so the start stays empty and only implicit links,
        // which bypass Resolve, survive.
        var map = actionGroupById ?? new Dictionary<string, string>();
        var result = new GetProjectStructureResult
        {
            Actions = new ActionInfo[0],
            Links = new List<ActionLink>(),
            ResultCode = ResultCode.RESULT_OK
        };

        // Resolved before the loop so each node can be checked against it; IsStart compares the
        // action id only, not the group.
        var start = Resolve(map, startRawTarget);
        result.StartGroupId = start.GroupId;
        result.StartActionId = start.ActionId;

        var nodes = new List<ActionInfo>();

        foreach (var group in groups ?? new List<GraphSourceGroup>())
        {
            var actions = group.Actions ?? new List<GraphSourceAction>();
            for (var i = 0; i < actions.Count; i++)
            {
                var a = actions[i];
                // X and Y come from the group, so every action in a group shares them;
                // IndexInGroup is the position in the group's list.
                nodes.Add(new ActionInfo
                {
                    ActionId = a.ActionId,
                    GroupId = group.GroupId,
                    Type = a.Type,
                    OptionTag = a.OptionTag,
                    Label = !string.IsNullOrEmpty(a.Comment) ? a.Comment : a.UserText,
                    GroupLabel = group.Label,
                    X = group.X,
                    Y = group.Y,
                    IndexInGroup = i,
                    IsSwitch = a.IsSwitch,
                    Disabled = a.Disabled,
                    IsStart = a.ActionId != null && a.ActionId == start.ActionId
                });

                AddLinks(map, group.GroupId, a, result.Links);
            }
        }

        // Must run after all links are collected, since reachability uses the whole link list.
        MarkErrorBranch(nodes, result.Links);

        result.Actions = nodes.ToArray();
        return result;
    }

    private static void AddLinks(
        IReadOnlyDictionary<string, string> map,
        string groupId,
        GraphSourceAction a,
        List<ActionLink> links)
    {
        // A switch yields only Default and numbered Case links; its OnSuccess, implicit-next and
        // OnError fields are ignored. Two cases give Default, Case:0 and Case:1, each dropped if
        // it does not resolve.
        if (a.IsSwitch)
        {
            AddLink(map, groupId, a.ActionId, "Default", a.SwitchDefaultRaw, false, links);
            var cases = a.SwitchCasesRaw;
            if (cases != null)
            {
                for (var i = 0; i < cases.Count; i++)
                    AddLink(map, groupId, a.ActionId, "Case:" + i, cases[i], false, links);
            }
            return;
        }

        // A non-empty OnSuccess wins even when it fails to resolve; then no success link is added
        // and the implicit next is not used.
        if (!string.IsNullOrEmpty(a.OnSuccessRaw))
        {
            AddLink(map, groupId, a.ActionId, "OnSuccess", a.OnSuccessRaw, false, links);
        }
        else if (!string.IsNullOrEmpty(a.ImplicitNextId))
        {
            // The implicit target is added as given, without a map lookup.
            links.Add(new ActionLink
            {
                ActionId = a.ActionId,
                GroupId = groupId,
                Branch = "OnSuccess",
                TargetActionId = a.ImplicitNextId,
                IsImplicit = true
            });
        }

        if (!string.IsNullOrEmpty(a.OnErrorRaw))
            AddLink(map, groupId, a.ActionId, "OnError", a.OnErrorRaw, false, links);
    }

    private static void AddLink(
        IReadOnlyDictionary<string, string> map,
        string fromGroup,
        string fromAction,
        string branch,
        string rawTarget,
        bool isImplicit,
        List<ActionLink> links)
    {
        var r = Resolve(map, rawTarget);
        if (r.ActionId == null)
            return; // нет цели ("0") или битый UUID — пропускаем, не пачкая граф
        links.Add(new ActionLink
        {
            ActionId = fromAction,
            GroupId = fromGroup,
            Branch = branch,
            TargetActionId = r.ActionId,
            IsImplicit = isImplicit
        });
    }

    /// <summary>
    /// "0" → нет цели; "0|&lt;uuid&gt;" или чистый "&lt;uuid&gt;" → действие, если UUID есть в карте.
    /// </summary>
    private static (string GroupId, string ActionId) Resolve(
        IReadOnlyDictionary<string, string> map, string rawTarget)
    {
        if (string.IsNullOrEmpty(rawTarget))
            return (null, null);

        // Splits once on the first bar: "0|abc" gives "abc", "abc" gives itself, and "a|b|c" gives
        // "b|c".
        var parts = rawTarget.Split(new[] { '|' }, 2);
        var uuid = parts.Length == 2 ? parts[1] : parts[0];
        string groupId;
        // The group comes from the map, not from the group the link was found in.
        return map.TryGetValue(uuid, out groupId) ? (groupId, uuid) : (null, null);
    }

    /// <summary>
    /// Помечает OnErrorPath действия, достижимые из OnError-целей (включая сами цели).
    /// </summary>
    private static void MarkErrorBranch(List<ActionInfo> nodes, List<ActionLink> links)
    {
        // Only non-OnError links become walkable edges, so an OnError link inside an error branch
        // seeds the walk but is never followed from it.
        var adj = new Dictionary<string, List<string>>();
        var errorSet = new List<string>();

        foreach (var l in links)
        {
            if (l.TargetActionId == null)
                continue;
            if (l.Branch == "OnError")
            {
                errorSet.Add(l.TargetActionId);
            }
            else if (l.ActionId != null)
            {
                List<string> nbrs;
                if (!adj.TryGetValue(l.ActionId, out nbrs))
                    adj[l.ActionId] = nbrs = new List<string>();
                nbrs.Add(l.TargetActionId);
            }
        }

        var reached = new HashSet<string>();
        var queue = new Queue<string>();

        // Duplicate OnError targets are seeded once, since HashSet.Add returns false for repeats.
        foreach (var e in errorSet)
        {
            if (reached.Add(e))
                queue.Enqueue(e);
        }

        // Each id is enqueued at most once, so cycles end: with A OnError to E, E OnSuccess to F
        // and F OnSuccess to E, the walk reaches E and F, then stops.
        while (queue.Count > 0)
        {
            var cur = queue.Dequeue();
            List<string> nbrs;
            if (!adj.TryGetValue(cur, out nbrs))
                continue;
            foreach (var n in nbrs)
            {
                if (reached.Add(n))
                    queue.Enqueue(n);
            }
        }

        if (reached.Count == 0)
            return;

        foreach (var node in nodes)
        {
            // Matching is by action id alone, so nodes sharing an id across groups are flagged
            // together.
            if (reached.Contains(node.ActionId))
                node.OnErrorPath = true;
        }
    }
}
