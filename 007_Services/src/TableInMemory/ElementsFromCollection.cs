using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Global;

namespace CyneRex.FileManager.Table
{
    /// <summary>
    /// Picks item numbers of a collection by a filter
    /// </summary>
    public static class ElementsFromCollection
    {
        /// <summary>
        /// The zero-based numbers that the filter names among <paramref name="count"/> items, each once, in the
        /// filter's order. The filter is a comma-separated list of numbers, ranges "a-b", First, Last, Random and All
        /// (any case); numbers outside the collection are left out.
        /// </summary>
        public static int[] NumbersOfElementCollection(int count, string filter)
        {
            var numbers = new List<int>();
            foreach (var part in (filter ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()))
            {
                var dash = part.Length > 0 ? part.IndexOf('-', 1) : -1;
                switch (part.ToLowerInvariant())
                {
                    case "first":
                        numbers.Add(0);
                        break;
                    case "last":
                        numbers.Add(count - 1);
                        break;
                    case "random":
                        numbers.Add(count > 0 ? Variables.MainRandom.GetNext() % count : -1);
                        break;
                    case "all":
                        numbers.AddRange(Enumerable.Range(0, count));
                        break;
                    default:
                        if (dash > 0 && int.TryParse(part.Substring(0, dash), NumberStyles.Integer, CultureInfo.InvariantCulture, out var from)
                            && int.TryParse(part.Substring(dash + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var to))
                            numbers.AddRange(from <= to ? Enumerable.Range(from, to - from + 1) : Enumerable.Range(to, from - to + 1).Reverse());
                        else if (int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
                            numbers.Add(number);
                        break;
                }
            }
            return numbers.Where(n => n >= 0 && n < count).Distinct().ToArray();
        }
    }
}
