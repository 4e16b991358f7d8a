using CyneRex.AI.MCP.Project.DTOs;

namespace CyneRex.AI.MCP.Project.Projection;

/// <summary>
/// Naive case-insensitive substring search over a flattened catalog projection.
/// Score = sum of weights across (description, optionTag, creationTag, parameter name) matches.
/// Empty/whitespace query → all entries, score 1.
/// In-memory only, no dependencies. Stateless.
/// </summary>
internal static class CatalogSearch
{
    /// <summary>Separators recognized when splitting the multi-term query.</summary>
    private static readonly char[] TermSeparators = { ' ', ',', ';', '\t', '\n', '\r' };

    public sealed record SearchResult(
        IList<SearchHit> Hits,
        int TotalMatches,
        bool Truncated);

    public sealed record SearchHit(
        string Category,
        string CreationTag,
        string OptionTag,
        string Description,
        string ActionTypeDescription,
        IList<string> Parameters,
        int Score);

    public static SearchResult Find(
        ActionCatalogDto catalog,
        string? query,
        string? category,
        int maxResults)
    {
        ArgumentNullException.ThrowIfNull(catalog);
        // A zero or negative cap falls back to 20 instead of returning nothing.
        if (maxResults <= 0) maxResults = 20;

        var terms = ExtractTerms(query);
        var hasTerms = terms.Count > 0;
        var hasCategory = !string.IsNullOrWhiteSpace(category);

        var hits = new List<SearchHit>();
        foreach (var cat in catalog.Categories)
        {
            // A blank category means every category. Otherwise the tag must match whole, ignoring
            // case.
            if (hasCategory && !string.Equals(cat.Tag, category, StringComparison.OrdinalIgnoreCase))
                continue;
            foreach (var type in cat.Actions)
            {
                foreach (var variant in type.Variants)
                {
                    var score = Score(terms, type, variant);
                    // With no terms every variant is kept with score 1, so a category-only search
                    // lists that category in full.
                    if (hasTerms && score == 0) continue;

                    hits.Add(new SearchHit(
                        Category: cat.Tag,
                        CreationTag: type.CreationTag,
                        OptionTag: variant.OptionTag,
                        Description: variant.Description,
                        ActionTypeDescription: type.Description,
                        Parameters: variant.Parameters.Select(p => p.Name).ToList(),
                        Score: score));
                }
            }
        }

        // Equal scores are ordered by creation tag and then option tag, using ordinal comparison,
        // so repeated calls return the same order.
        var ordered = hits
            .OrderByDescending(h => h.Score)
            .ThenBy(h => h.CreationTag, StringComparer.Ordinal)
            .ThenBy(h => h.OptionTag, StringComparer.Ordinal)
            .ToList();

        var total = ordered.Count;
        var capped = ordered.Take(maxResults).ToList();
        // TotalMatches counts every hit before the cap, and Truncated is true only when some hits
        // were dropped.
        return new SearchResult(capped, total, Truncated: total > capped.Count);
    }

    /// <summary>
    /// Splits a query into non-empty trimmed lower-cased terms,
    /// using space/comma/semicolon/whitespace as separators.
    /// </summary>
    private static List<string> ExtractTerms(string? query)
    {
        if (string.IsNullOrWhiteSpace(query)) return new List<string>(0);
        // Terms are de-duplicated after lower-casing, so "Copy copy" is scored once.
        return query
            .Split(TermSeparators, StringSplitOptions.RemoveEmptyEntries)
            .Select(t => t.Trim().ToLowerInvariant())
            .Where(t => t.Length > 0)
            .Distinct()
            .ToList();
    }

    /// <summary>
    /// Computes the relevance score for a (type, variant) pair.
    /// Zero terms = neutral 1-point score (e.g. when matching only by category).
    /// Weights: description +3, optionTag +3, actionTypeDescription +2,
    /// creationTag +1, parameter name +1 (first match only per term).
    /// </summary>
    private static int Score(List<string> terms, ActionTypeDto type, ActionVariantDto variant)
    {
        if (terms.Count == 0) return 1;

        var variantOptionTag = variant.OptionTag.ToLowerInvariant();
        var typeCreationTag = type.CreationTag.ToLowerInvariant();
        var variantDescription = variant.Description.ToLowerInvariant();
        var typeDescription = type.Description.ToLowerInvariant();

        var total = 0;
        foreach (var term in terms)
        {
            // Each term adds its weights on its own. For example, the term "copy" found in both
            // the variant description and the option tag scores 3 + 3 = 6.
            if (variantDescription.Contains(term)) total += 3;
            if (variantOptionTag.Contains(term)) total += 3;
            if (typeDescription.Contains(term)) total += 2;
            if (typeCreationTag.Contains(term)) total += 1;
            // However many parameter names contain the term, they add at most 1 point per term.
            foreach (var p in variant.Parameters)
            {
                if (p.Name.ToLowerInvariant().Contains(term))
                {
                    total += 1;
                    break;
                }
            }
        }
        return total;
    }
}
