using System;
using System.Collections.Generic;

namespace CyneRex.TemplateManipulator.Schema.Validation;

/// <summary>
/// The macros ZenvalorPoster understands, and the recognition of the
/// <c>{-…-}</c> syntax that carries them.
///
/// <para>Recognition is <em>syntactic</em> — any name that looks like
/// a macro — while the known-name set decides which of them are
/// reported as unknown.</para>
/// </summary>
public static class MacroCatalog
{
    /// <summary>
    /// The delimiter between a macro's name and its arguments.
    /// </summary>
    public const string ArgumentSeparator = "-|-";

    // Namespaces resolved as a path: any member chain or indexer after
    // the name is accepted.
    private static readonly HashSet<string> PathNamespaces = new HashSet<string>(StringComparer.Ordinal)
    {
        "GlobalVariable", "Json", "Xml",
    };

    // Namespaces that take exactly one member: `Ns.member` is complete,
    // and a further segment is not part of a known macro.
    private static readonly HashSet<string> SingleMemberNamespaces = new HashSet<string>(StringComparer.Ordinal)
    {
        "Variable", "Profile", "List", "Table", "GoogleSpreadsheet",
    };

    /// <summary>
    /// A prefix entry matches only a strictly longer name. The bare "TimeNow.Date" is matched
    /// through KnownMacros.
    /// </summary>
    private static readonly string[] PrefixMacros =
    {
        // `TimeNow.Date` takes an optional format suffix, so it is
        // matched as a prefix as well.
        "TimeNow.Date",
    };

    private static readonly HashSet<string> KnownMacros = new HashSet<string>(StringComparer.Ordinal)
    {
        "Page.Dom", "Page.Domain", "Page.FullDomain", "Page.Source",
        "Page.Text", "Page.Url", "Page.LastAlertText",
        "Page.LastAlertTitle", "Page.LastDownloadedFile",
        "Page.LastNotificationText", "Page.LastNotificationTitle",

        "Project.BrowserProfileFolder", "Project.Directory",
        "Project.LastErrorComment", "Project.LastExecutedActionElapsedTime",
        "Project.LastExecutedActionId", "Project.Name", "Project.PluginDirectory",
        "Project.Proxy", "Project.ProxyRules", "Project.ZenvalorBrowserProfileContainerId",
        "Project.ZenvalorBrowserProfileId",

        "String.CodeToChar", "String.Enter", "String.Insert", "String.RemoveDuplicates",
        "String.Replace", "String.Space", "String.Spintax", "String.Split",
        "String.SplitCount", "String.SubString", "String.Tab", "String.ToLower",
        "String.ToTranslit", "String.ToUpper",
        "TimeNow.Date", "TimeNow.Day", "TimeNow.DayOfWeek", "TimeNow.Hour",
        "TimeNow.Millisecond", "TimeNow.Minute", "TimeNow.Month", "TimeNow.Second",
        "TimeNow.TimeNow", "TimeNow.UnixTime", "TimeNow.Year",
        "Random.DirectoryInDirectory", "Random.Double", "Random.FileInDirectory",
        "Random.Int", "Random.Shuffle", "Random.Text", "Random.UserAgent",

        "Environment.CurrentUser", "Environment.EmulatorDirectory",
        "Environment.MachineName", "Environment.OSVersion", "Environment.ProcessorCount",
        "Environment.TickCount", "Environment.UserDomainName", "Environment.UserName",

        "Global.CounterAdd", "Global.CounterGet", "Global.CounterMultiple",
        "Global.CounterSet", "Global.Get", "Global.Set",

        "File.AppendString", "File.Copy", "File.CountOfStrings", "File.Exists",
        "File.GetBlock", "File.GetString",
        "Directory.CountOfFiles", "Directory.DeleteFile", "Directory.DeleteFileByMask",
        "Directory.RandomFile", "Directory.SelfFile", "Directory.SubItem",

        "RegExp.Escape", "RegExp.RegExp", "RegExp.Replace", "RegExp.Split",
        "Counter.Add", "Counter.Get", "Counter.Multiple", "Counter.Set",
        "Person.FirstName", "Person.HumanLogin", "Person.LastName",
        "JS.Alert", "JS.Execute", "JS.PrepString",
        "Network.Get", "Network.GetProxy",

        "FieldData.FieldData", "Pause",

        "//",
    };

    /// <summary>
    /// Every <c>{-name-}</c> in <paramref name="value"/> whose name looks
    /// like a macro but is not a known one.
    ///
    /// <para>Delimiter-driven: for each <c>{-</c>, find the first of
    /// <c>-|-</c> / <c>-}</c>, skip it if a new <c>{-</c> comes first,
    /// take what is between them, and ask whether it <em>looks</em> like
    /// a macro name at all. Spans that don't aren't macros.</para>
    /// </summary>
    public static IReadOnlyList<string> FindUnknownMacros(string? value)
    {
        // With no opener there is nothing to scan, and no list is allocated.
        if (string.IsNullOrEmpty(value) || value.IndexOf("{-", StringComparison.Ordinal) < 0)
        {
            return Array.Empty<string>();
        }

        // Allocated only when the first unknown name is found.
        List<string>? unknown = null;
        int scan = 0;
        while (true)
        {
            int open = value.IndexOf("{-", scan, StringComparison.Ordinal);
            if (open < 0) break;
            int nameStart = open + 2;
            // The scan resumes just past the opener, not past the closer, so openers inside
            // arguments are examined too. For "{-Foo-|-{-Bar-}-}", Foo is checked at index 0 and
            // Bar at index 8.
            scan = nameStart;

            // First closer, of either form.
            int closeArgs = value.IndexOf(ArgumentSeparator, nameStart, StringComparison.Ordinal);
            int closePlain = value.IndexOf("-}", nameStart, StringComparison.Ordinal);
            int close = -1;
            // The closer is the nearer of the two closer forms that exist. -1 means neither was
            // found.
            if (closeArgs >= 0 && (close < 0 || closeArgs < close)) close = closeArgs;
            if (closePlain >= 0 && (close < 0 || closePlain < close)) close = closePlain;

            // An opener with no closer is skipped. Since scan always moves forward, the loop still
            // ends.
            if (close < 0) continue;

            // A nested `{-` before that closer means what is between is
            // not one macro — the next `{-` is still examined.
            int nested = value.IndexOf("{-", nameStart, StringComparison.Ordinal);
            // For "{-a {-Foo-}", the outer span is skipped and Foo is checked from the next
            // opener.
            if (nested >= 0 && nested < close) continue;

            // Only the name is taken: for the argument form, the text before the first "-|-".
            string name = value.Substring(nameStart, close - nameStart);

            // A repeated unknown name is reported once per occurrence, in order of appearance.
            if (LooksLikeMacroName(name) && !IsKnown(name))
            {
                (unknown ?? (unknown = new List<string>())).Add(name);
            }
        }

        return unknown ?? (IReadOnlyList<string>)Array.Empty<string>();
    }

    /// <summary>
    /// Whether <paramref name="macro"/> starts at a <c>{-</c> that is not
    /// nested inside another <c>{-…-}</c> in <paramref name="value"/>.
    /// </summary>
    public static bool ContainsAtTopLevel(string? value, string macro)
    {
        // The macro text is compared starting at the "{-", so it must itself begin with "{-" to
        // ever match, e.g. "{-Page.Url".
        if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(macro)) return false;

        int nesting = 0;
        int i = 0;

        while (i < value.Length)
        {
            if (StartsAt(value, i, "{-"))
            {
                // This is a case-insensitive prefix comparison, so longer names that begin with
                // the macro text also match.
                if (nesting == 0 && string.Compare(value, i, macro, 0, macro.Length, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }

                // Every opener deepens nesting, including the one that did not match.
                nesting++;
                i += 2;
                continue;
            }

            if (StartsAt(value, i, "-}"))
            {
                // A stray closer at depth zero is ignored, so nesting never goes negative.
                if (nesting > 0) nesting--;
                i += 2;
                continue;
            }

            i++;
        }

        return false;
    }

    private static bool StartsAt(string value, int index, string token)
    {
        // The token must fit wholly before the end; a partial token at the tail does not match.
        return index + token.Length <= value.Length
            && string.CompareOrdinal(value, index, token, 0, token.Length) == 0;
    }

    /// <summary>Starts with a letter and holds no whitespace or braces.</summary>
    private static bool LooksLikeMacroName(string name)
    {
        // "//" is the only accepted name that does not start with a letter.
        if (name == "//") return true;

        // Spans such as "{- x-}" or "{-1-}" are treated as plain text, not macros.
        if (name.Length == 0 || !char.IsLetter(name[0])) return false;
        for (int i = 0; i < name.Length; i++)
        {
            char c = name[i];
            if (char.IsWhiteSpace(c) || c == '{' || c == '}') return false;
        }
        return true;
    }

    private static bool IsKnown(string name)
    {
        if (KnownMacros.Contains(name)) return true;

        for (int i = 0; i < PrefixMacros.Length; i++)
        {
            // Any suffix after "TimeNow.Date" is accepted, e.g. "TimeNow.Datedd.MM".
            if (name.Length > PrefixMacros[i].Length && name.StartsWith(PrefixMacros[i], StringComparison.Ordinal))
            {
                return true;
            }
        }

        // Path namespaces are prefixes followed by a member or an indexer.
        foreach (string ns in PathNamespaces)
        {
            // The namespace must be followed directly by '.' or '['. "Json.a.b" and "Json[0]" are
            // known, "JsonX" is not. The length check keeps the index in range.
            if (name.Length > ns.Length
                && name.StartsWith(ns, StringComparison.Ordinal)
                && (name[ns.Length] == '.' || name[ns.Length] == '['))
            {
                return true;
            }
        }

        // Single-member namespaces: `Ns.member` is the whole macro.
        int next = name.IndexOf('.');
        if (next > 0)
        {
            string head = name.Substring(0, next);
            // The member must be non-empty: "Variable." is rejected.
            if (SingleMemberNamespaces.Contains(head) && next < name.Length - 1)
            {
                // Exactly one member: "Variable.x" is known, "Variable.x.y" is not.
                return name.IndexOf('.', next + 1) < 0;
            }
        }

        return false;
    }
}
