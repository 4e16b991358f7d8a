using CyneRex.AI.Domain.Entities.Chat;

namespace CyneRex.AI.Chat.Api.Helpers;

/// <summary>
/// Merges a provider's live model list with the user's own additions for GetModels.
///
/// Matching against the saved models is case-insensitive and the provider's casing wins.
/// An entry is flagged as user-added when the user saved it and it is not among the
/// factory models.
/// </summary>
public static class ModelListMerger
{
    /// <summary>
    /// Provider models come first, in their order, followed by saved models the provider did not
    /// list, in save order. Null inputs count as empty. Example: api ["GPT-4"], saved
    /// ["gpt-4","custom"], factory [] gives GPT-4 (user-added, provider casing) and then custom
    /// (user-added).
    /// </summary>
    public static List<ChatModelOption> MergeModelLists(
        IEnumerable<string> apiModels,
        IEnumerable<string> savedModels,
        IEnumerable<string> factoryModels)
    {
        var apiList = (apiModels ?? Enumerable.Empty<string>()).ToList();
        var result = apiList.Select(m => new ChatModelOption { Id = m, DisplayName = m }).ToList();

        var saved = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var savedOrdered = new List<string>();
        foreach (var m in savedModels ?? Enumerable.Empty<string>())
        {
            // Blank names are dropped. Case-insensitive duplicates keep the first spelling saved.
            if (!string.IsNullOrWhiteSpace(m) && saved.Add(m))
                savedOrdered.Add(m);
        }

        // No user additions: the provider's list as-is.
        if (saved.Count == 0)
            return result;

        var factory = new HashSet<string>(factoryModels ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);

        // Flag listed models the user saved, unless they are factory models.
        foreach (var model in result)
        {
            if (saved.Contains(model.Id) && !factory.Contains(model.Id))
                model.IsUserAdded = true;
        }

        // Saved models the provider did not list are appended.
        var present = new HashSet<string>(apiList, StringComparer.OrdinalIgnoreCase);
        foreach (var m in savedOrdered)
        {
            // Seeded with every provider name, so a saved model differing only in case from a
            // listed one is not added twice.
            if (!present.Add(m))
                continue;

            result.Add(new ChatModelOption
            {
                Id = m,
                DisplayName = m,
                IsUserAdded = !factory.Contains(m)
            });
        }

        return result;
    }
}
