// Part of the browser-instance stand-in: CSS selectors for HtmlAgilityPack, which only knows XPath.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CyneRex.Stubs.BrowserInstance
{
    /// <summary>
    /// Turns a CSS selector (tag, *, #id, .class, [attr], [attr=v|^=v|$=v|*=v|~=v], the combinators " ", "&gt;", "+", "~" and groups by ",")
    /// into an XPath relative to the node searched from.
    /// </summary>
    internal static class CssSelector
    {
        public static string ToXPath(string selector) =>
            string.Join(" | ", selector.Split(',').Select(group => Group(group.Trim())));

        private static string Group(string selector)
        {
            var xpath = new StringBuilder(".//");
            var i = 0;
            while (i < selector.Length)
            {
                xpath.Append(Compound(selector, ref i));
                var compoundEnd = i;
                var combinator = ' ';
                var spaced = false;
                while (i < selector.Length && (char.IsWhiteSpace(selector[i]) || ">+~".IndexOf(selector[i]) >= 0))
                {
                    if (char.IsWhiteSpace(selector[i]))
                        spaced = true;
                    else
                        combinator = selector[i];
                    i++;
                }
                if (i >= selector.Length)
                    break;
                if (i == compoundEnd)
                    throw new FormatException("Unsupported '" + selector[i] + "' in " + selector);
                if (combinator == '>')
                    xpath.Append('/');
                else if (combinator == '+')
                    xpath.Append("/following-sibling::*[1]/self::");
                else if (combinator == '~')
                    xpath.Append("/following-sibling::");
                else if (spaced)
                    xpath.Append("//");
            }
            return xpath.ToString();
        }

        private static string Compound(string selector, ref int i)
        {
            var tag = Name(selector, ref i);
            var predicates = new List<string>();
            while (i < selector.Length && "#.[".IndexOf(selector[i]) >= 0)
            {
                var kind = selector[i++];
                if (kind == '#')
                {
                    predicates.Add("@id=" + Literal(Name(selector, ref i)));
                }
                else if (kind == '.')
                {
                    predicates.Add("contains(concat(' ',normalize-space(@class),' ')," + Literal(" " + Name(selector, ref i) + " ") + ")");
                }
                else
                {
                    var end = selector.IndexOf(']', i);
                    if (end < 0)
                        throw new FormatException("Unclosed [ in " + selector);
                    predicates.Add(Attribute(selector.Substring(i, end - i)));
                    i = end + 1;
                }
            }
            return (tag.Length == 0 ? "*" : tag.ToLowerInvariant()) + string.Concat(predicates.Select(p => "[" + p + "]"));
        }

        private static string Attribute(string text)
        {
            var equals = text.IndexOf('=');
            if (equals < 0)
                return "@" + text.Trim();
            var op = equals > 0 && "^$*~".IndexOf(text[equals - 1]) >= 0 ? text[equals - 1] : '=';
            var name = "@" + text.Substring(0, op == '=' ? equals : equals - 1).Trim();
            var value = Literal(text.Substring(equals + 1).Trim().Trim('"', '\''));
            switch (op)
            {
                case '^': return "starts-with(" + name + "," + value + ")";
                case '$': return "substring(" + name + ",string-length(" + name + ")-string-length(" + value + ")+1)=" + value;
                case '*': return "contains(" + name + "," + value + ")";
                case '~': return "contains(concat(' ',normalize-space(" + name + "),' '),concat(' '," + value + ",' '))";
                default: return name + "=" + value;
            }
        }

        private static string Name(string selector, ref int i)
        {
            var start = i;
            while (i < selector.Length && (char.IsLetterOrDigit(selector[i]) || selector[i] == '-' || selector[i] == '_' || selector[i] == '*'))
                i++;
            return selector.Substring(start, i - start);
        }

        private static string Literal(string value) => value.Contains("'") ? "\"" + value + "\"" : "'" + value + "'";
    }
}
