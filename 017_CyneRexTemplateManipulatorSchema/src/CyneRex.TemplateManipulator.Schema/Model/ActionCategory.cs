/*
 * Defines the catalog's node types: a category owns action types, each type owns option variants,
 * and an ActionLookup bundles one path through that tree. Constructors reject empty tags and turn
 * null lists into empty arrays, so callers can index the lists without null checks. Categories and
 * variants can each be limited to targets, and an empty target list means no limit. Bindings are
 * declared on the category, while each variant names the bindings it accepts.
 * ParameterValidator.ValidateBindings relies on that split.
 */
using System;
using System.Collections.Generic;
using CyneRex.TemplateManipulator.V4;

namespace CyneRex.TemplateManipulator.Schema.Model
{
    public sealed class ActionCategory
    {
        public string Tag { get; }
        public ResourceRef Title { get; }
        public ResourceRef? Summary { get; }
        public IReadOnlyList<ActionType> Actions { get; }

        /// <summary>
        /// Targets the category is limited to; an empty list means it applies to every target.
        /// </summary>
        public IReadOnlyList<CyneRex.TemplateManipulator.V4.CatalogTarget> Targets { get; }
        public IReadOnlyList<BindingDefinition> Bindings { get; }
        /// <summary>
        /// Name reported as the parameter in binding errors. When it is null or empty,
        /// ValidateBindings skips binding checks for every variant of the category.
        /// </summary>
        public string? BindingDiscriminator { get; }

        public ActionCategory(
            string tag,
            ResourceRef title,
            ResourceRef? summary,
            IReadOnlyList<ActionType> actions,
            IReadOnlyList<CyneRex.TemplateManipulator.V4.CatalogTarget>? targets = null,
            IReadOnlyList<BindingDefinition>? bindings = null,
            string? bindingDiscriminator = null)
        {
            // Only the tag is validated; title and summary are stored as given.
            if (string.IsNullOrEmpty(tag))
                throw new ArgumentException("Category tag must not be empty.", nameof(tag));

            Tag = tag;
            Title = title;
            Summary = summary;
            Actions = actions ?? Array.Empty<ActionType>();
            Targets = targets ?? Array.Empty<CyneRex.TemplateManipulator.V4.CatalogTarget>();
            Bindings = bindings ?? Array.Empty<BindingDefinition>();
            BindingDiscriminator = bindingDiscriminator;
        }

        /// <summary>
        /// Linear, ordinal search by binding name; when names repeat, the first match wins.
        /// </summary>
        public BindingDefinition? FindBinding(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            for (int i = 0; i < Bindings.Count; i++)
            {
                if (string.Equals(Bindings[i].Name, name, StringComparison.Ordinal))
                    return Bindings[i];
            }
            return null;
        }

        /// <summary>
        /// An empty Targets list matches anything; otherwise a single entry whose Matches returns
        /// true is enough.
        /// </summary>
        public bool AppliesTo(CyneRex.TemplateManipulator.V4.CatalogTarget target)
        {
            if (Targets.Count == 0) return true;
            for (int i = 0; i < Targets.Count; i++)
                if (Targets[i].Matches(target)) return true;
            return false;
        }

        /// <summary>
        /// Ordinal match on CreationTag. Returns null for an empty tag or no match, which
        /// ActionCatalog.Lookup treats as a signal to try the next category.
        /// </summary>
        public ActionType? FindActionType(string creationTag)
        {
            if (string.IsNullOrEmpty(creationTag)) return null;
            for (int i = 0; i < Actions.Count; i++)
            {
                if (string.Equals(Actions[i].CreationTag, creationTag, StringComparison.Ordinal))
                    return Actions[i];
            }
            return null;
        }
    }

    /// <summary>
    /// Result of ActionCatalog.Lookup: the category, type and variant found along one path, all
    /// non-null when Lookup builds it.
    /// </summary>
    public sealed class ActionLookup
    {
        public ActionCategory Category { get; }
        public ActionType Type { get; }
        public ActionVariant Variant { get; }
        public ActionLookup(ActionCategory category, ActionType type, ActionVariant variant)
        {
            Category = category;
            Type = type;
            Variant = variant;
        }
    }

    /// <summary>
    /// Groups the variants that share one creation tag; FindVariant picks one of them by option
    /// tag.
    /// </summary>
    public sealed class ActionType
    {
        public string CreationTag { get; }
        public ResourceRef Description { get; }
        public IReadOnlyList<ActionVariant> Variants { get; }

        /// <summary>
        /// Any non-null reason, even an empty string, makes Hidden true.
        /// </summary>
        public string? HiddenReason { get; }
        public bool Hidden => HiddenReason != null;

        public ActionType(
            string creationTag,
            ResourceRef description,
            IReadOnlyList<ActionVariant> variants,
            string? hiddenReason = null)
        {
            if (string.IsNullOrEmpty(creationTag))
                throw new ArgumentException("Creation tag must not be empty.", nameof(creationTag));

            CreationTag = creationTag;
            Description = description;
            Variants = variants ?? Array.Empty<ActionVariant>();
            HiddenReason = hiddenReason;
        }

        public ActionVariant? FindVariant(string optionTag)
        {
            if (string.IsNullOrEmpty(optionTag)) return null;
            for (int i = 0; i < Variants.Count; i++)
            {
                if (string.Equals(Variants[i].OptionTag, optionTag, StringComparison.Ordinal))
                    return Variants[i];
            }
            return null;
        }
    }

    /// <summary>
    /// One concrete option of an action type: its parameters and results, the targets it applies
    /// to, its version data and the binding names it accepts.
    /// </summary>
    public sealed class ActionVariant
    {
        public string OptionTag { get; }
        public ResourceRef Description { get; }
        public IReadOnlyList<ParameterDefinition> Parameters { get; }
        public IReadOnlyList<ResultDefinition> Results { get; }

        public int SchemaVersion { get; }

        public IReadOnlyList<CyneRex.TemplateManipulator.V4.CatalogTarget> Targets { get; }

        public Version? MinVersion { get; }

        public IReadOnlyList<MinVersionRule> MinVersionRules { get; }

        /// <summary>
        /// Holds binding names (BindingDefinition.Name), not discriminator values, of the category
        /// bindings this variant allows; an empty list turns binding validation off for the
        /// variant.
        /// </summary>
        public IReadOnlyList<string> AcceptedBindings { get; }

        public ActionVariant(
            string optionTag,
            ResourceRef description,
            IReadOnlyList<ParameterDefinition> parameters,
            IReadOnlyList<ResultDefinition> results,
            int schemaVersion,
            IReadOnlyList<CyneRex.TemplateManipulator.V4.CatalogTarget>? targets = null,
            Version? minVersion = null,
            IReadOnlyList<MinVersionRule>? minVersionRules = null,
            IReadOnlyList<string>? acceptedBindings = null)
        {
            if (string.IsNullOrEmpty(optionTag))
                throw new ArgumentException("Option tag must not be empty.", nameof(optionTag));

            OptionTag = optionTag;
            Description = description;
            Parameters = parameters ?? Array.Empty<ParameterDefinition>();
            Results = results ?? Array.Empty<ResultDefinition>();
            SchemaVersion = schemaVersion;
            Targets = targets ?? Array.Empty<CyneRex.TemplateManipulator.V4.CatalogTarget>();
            MinVersion = minVersion;
            MinVersionRules = minVersionRules ?? Array.Empty<MinVersionRule>();
            AcceptedBindings = acceptedBindings ?? Array.Empty<string>();
        }

        /// <summary>
        /// Same rule as ActionCategory.AppliesTo. ActionCatalog.For checks both levels, so a
        /// variant survives only when both its category and the variant itself match.
        /// </summary>
        public bool AppliesTo(CyneRex.TemplateManipulator.V4.CatalogTarget target)
        {
            if (Targets.Count == 0) return true;
            for (int i = 0; i < Targets.Count; i++)
                if (Targets[i].Matches(target)) return true;
            return false;
        }

        /// <summary>
        /// Ordinal lookup by parameter name; null when the name is absent or empty.
        /// </summary>
        public ParameterDefinition? FindParameter(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            for (int i = 0; i < Parameters.Count; i++)
            {
                if (string.Equals(Parameters[i].Name, name, StringComparison.Ordinal))
                    return Parameters[i];
            }
            return null;
        }
    }
}
