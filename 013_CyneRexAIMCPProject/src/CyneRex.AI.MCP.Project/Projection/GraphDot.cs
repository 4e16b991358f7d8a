/*
 * Turns a project structure into Graphviz DOT text. RenderJson deserializes JSON with web defaults
 * and passes the result to Render. Render writes the global styles, an optional synthetic start
 * node, and one cluster subgraph per action group. It then writes an edge from the start node and
 * one edge per link, coloured by branch name. Actions without ids and links missing either end are
 * skipped, and a null structure yields an empty digraph.
 */
using System.Text;
using System.Text.Json;
using CyneRex.AI.MCP.Project.Abstractions.DTOs;

namespace CyneRex.AI.MCP.Project.Projection;

internal static class GraphDot
{
    /// <summary>
    /// Id of the synthetic oval node that points at StartActionId; it is drawn outside every
    /// cluster.
    /// </summary>
    private const string StartNodeId = "__start__";

    public static string RenderJson(string json)
    {
        // A JSON literal null leaves structure null, which Render tolerates through its
        // null-conditional reads.
        var structure = JsonSerializer.Deserialize<GetProjectStructureResult>(json, new JsonSerializerOptions(JsonSerializerDefaults.Web))!;
        return Render(structure);
    }

    public static string Render(GetProjectStructureResult structure)
    {
        var sb = new StringBuilder();
        sb.AppendLine("digraph project {");
        sb.AppendLine("  rankdir=TB;");
        sb.AppendLine("  node [shape=box, style=\"rounded,filled\", fillcolor=\"#f5f5f5\", fontname=\"Segoe UI\", fontsize=10];");
        sb.AppendLine("  edge [fontname=\"Segoe UI\", fontsize=9];");
        sb.AppendLine();

        var nodes = structure?.Actions ?? [];
        var links = structure?.Links ?? [];

        if (!string.IsNullOrEmpty(structure?.StartActionId))
            sb.AppendLine($"  \"{StartNodeId}\" [label=\"Start\", shape=oval, fillcolor=\"#d5f5d5\"];");

        // A null GroupId becomes "", so all ungrouped actions share one cluster named "cluster_".
        foreach (var group in nodes.Where(n => n?.ActionId is not null).GroupBy(n => n.GroupId ?? ""))
        {
            var groupId = group.Key;
            var groupLabel = group.Select(n => n.GroupLabel).FirstOrDefault(l => !string.IsNullOrEmpty(l));
            // When no member has a label, the first 8 characters of the group id are used instead,
            // e.g. "a1b2c3d4e5" becomes "a1b2c3d4".
            var clusterName = string.IsNullOrEmpty(groupLabel) ? Short(groupId) : groupLabel;
            sb.AppendLine($"  subgraph \"cluster_{groupId}\" {{");
            sb.AppendLine($"    label=\"group {Esc(clusterName)}\"; style=\"rounded,dashed\"; color=\"#9e9e9e\"; fontsize=9;");
            foreach (var node in group)
            {
                var typeLabel = node.Type + "/" + node.OptionTag;
                if (node.Disabled) typeLabel += " (off)";
                var label = Esc(typeLabel) + "\\n" + Esc(Short(node.ActionId));

                // The switch colour wins when a node is both a switch and on an error path.
                var fill = node.IsSwitch ? "#e3f2fd" : node.OnErrorPath ? "#fdecea" : "#f5f5f5";
                sb.AppendLine($"    \"{node.ActionId}\" [label=\"{label}\", fillcolor=\"{fill}\"];");
            }
            sb.AppendLine("  }");
        }

        sb.AppendLine();

        if (!string.IsNullOrEmpty(structure?.StartActionId))
            sb.AppendLine($"  \"{StartNodeId}\" -> \"{structure.StartActionId}\" [label=\"Start\", color=\"#2e7d32\", fontcolor=\"#2e7d32\"];");

        foreach (var link in links.Where(e => e?.ActionId is not null && e.TargetActionId is not null))
        {
            // A null Branch gives an empty edge label, because Esc maps null to "".
            var attrs = new List<string> { "label=\"" + Esc(link.Branch) + "\"" };
            // Matching is exact and case-sensitive: "OnError" is drawn red, and "Default" or any
            // branch starting with "Case" is drawn blue.
            if (Eq(link.Branch, "OnError"))
                attrs.Add("color=\"#c62828\", fontcolor=\"#c62828\"");
            else if (Eq(link.Branch, "Default") || link.Branch?.StartsWith("Case") == true)
                attrs.Add("color=\"#1565c0\", fontcolor=\"#1565c0\"");
            // The dashed grey style is appended after any branch colour already added.
            if (link.IsImplicit)
                attrs.Add("style=dashed, color=\"#9e9e9e\", fontcolor=\"#9e9e9e\"");
            sb.AppendLine($"  \"{link.ActionId}\" -> \"{link.TargetActionId}\" [{string.Join(", ", attrs)}];");
        }

        sb.AppendLine("}");
        return sb.ToString();
    }

    private static bool Eq(string? a, string b) => string.Equals(a, b, StringComparison.Ordinal);

    /// <summary>
    /// Ids of 8 characters or fewer come back unchanged, and null becomes "".
    /// </summary>
    private static string Short(string? id) => !string.IsNullOrEmpty(id) && id.Length > 8 ? id[..8] : id ?? "";

    /// <summary>
    /// Backslashes are doubled before quotes are escaped, so the backslashes added for quotes are
    /// not doubled again; a"b becomes a\"b.
    /// </summary>
    private static string Esc(string? s) => (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
}
