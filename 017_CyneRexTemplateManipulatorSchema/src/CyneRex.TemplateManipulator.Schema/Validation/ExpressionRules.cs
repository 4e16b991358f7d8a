using System.Globalization;
using System.Text.RegularExpressions;

namespace CyneRex.TemplateManipulator.Schema.Validation;

/// <summary>
/// Checks on comparison expressions used by actions.
/// </summary>
public static class ExpressionRules
{
    // ^<fast path string comparison>$
    private static readonly Regex FastPath = new Regex(
        @"^\s*(?<first>['""]?({-)?[^\!\=\>\<\+\\\*\-]+(-})?['""]?)\s*(?<operator>!=|==|>|>=|<|<=)\s*(?<second>['""]?({-)?[^\!\=\>\<\+\\\*\-]+(-})?['""]?)\s*$",
        RegexOptions.Compiled);

    // An operand made of numbers and arithmetic operators.
    private static readonly Regex Arithmetic = new Regex(
        @"-?((((\d+|\d+\.\d*|\d+\,\d+)(\+|-|\*|/))|(\(-?(\d+|\d+\.\d*|\d+\,\d+)(\+|-|\*|/)))+((\d+|\d+\.\d*|\d+\,\d+)\)?)*)+",
        RegexOptions.Compiled);

    // Must mirror FastPath's operator alternation.
    private static readonly string[] Operators = { "!=", "==", ">=", "<=", ">", "<" };

    /// <summary>
    /// An expression is data, not logic, when it is a single
    /// comparison of two plain values with no arithmetic.
    /// </summary>
    public static bool IsComparedAsData(string? expression)
    {
        if (string.IsNullOrEmpty(expression)) return false;

        // Multi-statement code.
        if (expression.Trim().EndsWith(";", System.StringComparison.Ordinal)) return false;

        Match compare = FastPath.Match(expression);
        if (!compare.Success) return false;

        string first = compare.Groups["first"].Value.Trim();
        string second = compare.Groups["second"].Value.Trim();

        if (first == "Infinity" || second == "Infinity") return false;

        // An operand typed as a pure arithmetic chain is being computed,
        // not compared.
        if (Arithmetic.Match(first).Value == first) return false;
        if (Arithmetic.Match(second).Value == second) return false;

        return true;
    }

    /// <summary>
    /// Whether either side of a simple comparison is an empty quoted
    /// literal.
    /// </summary>
    public static bool IsComparedAgainstEmptyLiteral(string? expression)
    {
        if (string.IsNullOrEmpty(expression)) return false;

        Match compare = FastPath.Match(expression);
        if (!compare.Success) return false;

        return Unquote(compare.Groups["first"].Value).Length == 0
            || Unquote(compare.Groups["second"].Value).Length == 0;
    }

    /// <summary>
    /// The macro operand when exactly one side is an unquoted
    /// <c>{-macro-}</c> and the other a quoted literal, and the operator
    /// makes comparing them a defect.
    ///
    /// <para>A relational operator against a numeric literal is
    /// exempted: <c>{-Counter.Get-} &lt; '3'</c> is a deliberate
    /// numeric guard. Equality against a literal stays flagged, as does
    /// relating a macro to free text.</para>
    /// </summary>
    public static string? FindUnquotedMacroComparedToLiteral(string? expression)
    {
        if (string.IsNullOrEmpty(expression)) return null;

        string trimmed = expression.Trim().TrimEnd(';').Trim();

        (string first, string op, string second)? split = SplitAtTopLevelOperator(trimmed);
        if (split == null) return null;

        (string left, string op, string right) = split.Value;

        if (IsQuotedLiteral(left) && IsBareMacro(right))
        {
            return IsRelationalAgainstNumber(op, left) ? null : right;
        }

        if (IsQuotedLiteral(right) && IsBareMacro(left))
        {
            return IsRelationalAgainstNumber(op, right) ? null : left;
        }

        return null;
    }

    private static bool IsRelationalAgainstNumber(string op, string quotedLiteral)
    {
        if (op == "==" || op == "!=") return false;
        string inner = Unquote(quotedLiteral);
        return inner.Length > 0
            && double.TryParse(inner, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
    }

    private static (string left, string op, string right)? SplitAtTopLevelOperator(string expression)
    {
        int index = -1;
        int operatorLength = 0;
        int depth = 0;
        char quote = '\0';

        for (int i = 0; i < expression.Length; i++)
        {
            char c = expression[i];

            if (quote != '\0')
            {
                if (c == quote) quote = '\0';
                continue;
            }

            if (c == '\'' || c == '"')
            {
                quote = c;
                continue;
            }

            if (i + 1 < expression.Length && c == '{' && expression[i + 1] == '-')
            {
                depth++;
                i++;
                continue;
            }
            if (i + 1 < expression.Length && c == '-' && expression[i + 1] == '}')
            {
                if (depth > 0) depth--;
                i++;
                continue;
            }

            if (depth != 0) continue;

            for (int o = 0; o < Operators.Length; o++)
            {
                string candidate = Operators[o];
                if (i + candidate.Length <= expression.Length
                    && string.CompareOrdinal(expression, i, candidate, 0, candidate.Length) == 0)
                {
                    if (index >= 0) return null;
                    index = i;
                    operatorLength = candidate.Length;
                    i += candidate.Length - 1;
                    break;
                }
            }
        }

        if (index < 0) return null;
        return (expression.Substring(0, index).Trim(),
                expression.Substring(index, operatorLength),
                expression.Substring(index + operatorLength).Trim());
    }

    private static string Unquote(string side)
    {
        string trimmed = side.Trim();
        if (!IsQuotedLiteral(trimmed)) return trimmed;
        return trimmed.Substring(1, trimmed.Length - 2).Trim();
    }

    private static bool IsQuotedLiteral(string side) =>
        side.Length >= 2
        && (side[0] == '\'' || side[0] == '"')
        && side[side.Length - 1] == side[0];

    private static bool IsBareMacro(string side) =>
        side.Length > 4 && side.StartsWith("{-", System.StringComparison.Ordinal) && side.EndsWith("-}", System.StringComparison.Ordinal);
}
