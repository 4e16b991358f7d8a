using System;
using System.Collections.Generic;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;

namespace CyneRex.TemplateManipulator.Schema.Versioning;

/// <summary>
/// Resolves the minimum action-model version required by a specific
/// action variant. The version comes from the catalog's
/// <see cref="ActionVariant.MinVersion"/> and is raised by any matching
/// <see cref="ActionVariant.MinVersionRules"/>.
///
/// This is a pure, stateless policy: the catalog says what an action
/// demands. It never scans expression text.
/// </summary>
public sealed class CatalogVersionResolver
{
    /// <summary>The model version every package starts from.</summary>
    public static readonly Version StartVersion = new Version(7, 1, 3, 0);

    /// <summary>
    /// Both target catalogs are resolved once here, not on every Resolve call.
    /// </summary>
    private readonly ActionCatalog _defaultCatalog;
    private readonly ActionCatalog _zdroidCatalog;

    public CatalogVersionResolver(ActionCatalog catalog)
    {
        if (catalog == null) throw new ArgumentNullException(nameof(catalog));
        _defaultCatalog = catalog.For(CatalogTarget.Zennoposter);
        _zdroidCatalog  = catalog.For(CatalogTarget.ZDroid);
    }

    /// <summary>
    /// Minimum model version for the given JSON action. An unknown
    /// action falls back to <see cref="StartVersion"/>.
    /// </summary>
    public Version Resolve(
        CatalogTarget target,
        string? creationTag,
        string? optionTag,
        IReadOnlyDictionary<string, string> parameters)
    {
        if (parameters == null) throw new ArgumentNullException(nameof(parameters));
        // Only the Root form of the target is compared; every root other than ZDroid uses the
        // default catalog.
        target = target.Root();

        ActionCatalog catalog = target == CatalogTarget.ZDroid
            ? _zdroidCatalog
            : _defaultCatalog;
        ActionLookup? lookup = catalog.Lookup(creationTag, optionTag);

        if (lookup == null)
        {
            return target == CatalogTarget.ZDroid
                ? ZDroidVersionMap.Translate(StartVersion)
                : StartVersion;
        }

        ActionVariant variant = lookup.Variant;
        // A variant without a MinVersion starts from StartVersion.
        Version result = variant.MinVersion ?? StartVersion;

        for (int i = 0; i < variant.MinVersionRules.Count; i++)
        {
            MinVersionRule rule = variant.MinVersionRules[i];
            if (rule.Matches(parameters) && rule.Version > result)
            {
                result = rule.Version;
            }
        }

        // The maximum is taken in ZenvalorPoster versions first and translated afterwards. Every
        // MinVersion or rule version reachable for ZDroid must be listed in the table, or
        // Translate throws.
        return target == CatalogTarget.ZDroid ? ZDroidVersionMap.Translate(result) : result;
    }
}

/// <summary>
/// Maps a ZenvalorPoster minimum action-model version to the equivalent
/// ZDroid version.
///
/// The table is data, not formula, so a ZenvalorPoster version missing
/// from it is caught rather than silently mapped.
/// </summary>
public static class ZDroidVersionMap
{
    /// <summary>
    /// Keys are exact, ordinal Version.ToString() text. Several ZenvalorPoster versions share one
    /// ZDroid version, so the map is not invertible.
    /// </summary>
    private static readonly Dictionary<string, string> _zpToDroid = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        { "7.9.1.0", "2.6.0.0" },
        { "7.9.0.0", "2.5.1.0" },
        { "7.8.16.1", "2.5.0.0" },
        { "7.8.16.0", "2.4.9.0" },
        { "7.8.15.0", "2.4.8.0" },
        { "7.8.14.1", "2.4.8.0" },
        { "7.8.14.0", "2.4.7.0" },
        { "7.8.13.0", "2.4.6.0" },
        { "7.8.12.0", "2.4.5.0" },
        { "7.8.11.0", "2.4.5.0" },
        { "7.8.10.0", "2.4.5.0" },
        { "7.8.9.0", "2.4.4.0" },
        { "7.8.8.0", "2.4.4.0" },
        { "7.8.7.0", "2.4.3.0" },
        { "7.8.6.0", "2.4.2.0" },
        { "7.8.5.0", "2.4.2.0" },
        { "7.8.4.1", "2.4.2.0" },
        { "7.8.4.0", "2.4.1.0" },
        { "7.8.3.0", "2.4.0.0" },
        { "7.8.2.0", "2.4.0.0" },
        { "7.8.1.0", "2.4.0.0" },
        { "7.8.0.0", "2.4.0.0" },
        { "7.7.21.0", "2.3.11.0" },
        { "7.7.20.0", "2.3.11.0" },
        { "7.7.19.0", "2.3.11.0" },
        { "7.7.18.1", "2.3.11.0" },
        { "7.7.18.0", "2.3.10.0" },
        { "7.7.17.0", "2.3.10.0" },
        { "7.7.16.0", "2.3.9.0" },
        { "7.7.15.0", "2.3.9.0" },
        { "7.7.14.0", "2.3.9.0" },
        { "7.7.13.0", "2.3.9.0" },
        { "7.7.12.0", "2.3.9.0" },
        { "7.7.11.0", "2.3.8.0" },
        { "7.7.10.0", "2.3.8.0" },
        { "7.7.9.0", "2.3.7.0" },
        { "7.7.8.0", "2.3.6.0" },
        { "7.7.7.0", "2.3.6.0" },
        { "7.7.6.0", "2.3.6.0" },
        { "7.7.5.0", "2.3.5.0" },
        { "7.7.4.0", "2.3.4.0" },
        { "7.7.3.0", "2.3.2.0" },
        { "7.7.2.0", "2.3.2.0" },
        { "7.7.1.0", "2.3.1.0" },
        { "7.7.0.0", "2.2.5.0" },
        { "7.6.1.0", "2.2.5.0" },
        { "7.6.0.0", "2.2.5.0" },
        { "7.5.1.0", "2.2.5.0" },
        { "7.5.0.0", "2.2.5.0" },
        { "7.4.1.0", "2.2.4.0" },
        { "7.4.0.0", "2.2.3.0" },
        { "7.3.2.1", "2.2.0.0" },
        { "7.3.2.0", "2.2.0.0" },
        { "7.3.1.1", "2.2.0.0" },
        { "7.3.1.0", "2.2.0.0" },
        { "7.3.0.0", "2.2.0.0" },
        { "7.2.1.0", "2.2.0.0" },
        { "7.2.0.0", "2.2.0.0" },
        { "7.1.7.1", "2.2.0.0" },
        { "7.1.7.0", "2.2.0.0" },
        { "7.1.6.1", "2.2.0.0" },
        { "7.1.6.0", "2.2.0.0" },
        { "7.1.5.0", "2.2.0.0" },
        { "7.1.4.0", "2.2.0.0" },
        { "7.1.3.0", "2.2.0.0" },
    };

    /// <summary>
    /// The ZDroid version that carries the given ZenvalorPoster version.
    /// The ZP version must exist in the table.
    /// </summary>
    public static Version Translate(Version zpVersion)
    {
        if (zpVersion == null) throw new ArgumentNullException(nameof(zpVersion));
        string key = zpVersion.ToString();
        if (_zpToDroid.TryGetValue(key, out string? droid))
        {
            // Values are parsed on every call; a malformed table value would throw from
            // Version.Parse.
            return Version.Parse(droid);
        }
        throw new ArgumentOutOfRangeException(
            nameof(zpVersion),
            $"ZDroidVersionMap doesn't contain ZP version '{key}'. Add it to the table when bumping minimum versions.");
    }

    /// <summary>The full table.</summary>
    public static IReadOnlyDictionary<string, string> Entries => _zpToDroid;
}
