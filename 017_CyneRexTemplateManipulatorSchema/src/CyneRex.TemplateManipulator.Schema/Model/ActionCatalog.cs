/*
 * Holds the full tree of categories, action types and variants, and answers two kinds of query on
 * it. Tag lookups walk the lists in order and compare tags ordinally. For builds a new catalog
 * pruned to one target. Lookup resolves a creation tag through each category in turn and then an
 * option tag within the matching type, so the same creation tag may appear in several categories.
 * For never changes the existing objects; it rebuilds categories and types around filtered lists
 * and drops any branch that ends up empty.
 */
using System;
using System.Collections.Generic;
using CyneRex.TemplateManipulator.V4;

namespace CyneRex.TemplateManipulator.Schema.Model
{
    public sealed class ActionCatalog
    {
        public IReadOnlyList<ActionCategory> Categories { get; }

        public ActionCatalog(IReadOnlyList<ActionCategory> categories)
        {
            Categories = categories ?? throw new ArgumentNullException(nameof(categories));
        }

        /// <summary>
        /// Returns the first category whose tag equals the given one exactly, case-sensitive; a
        /// null or empty tag, or no match, gives null.
        /// </summary>
        public ActionCategory? FindCategory(string tag)
        {
            if (string.IsNullOrEmpty(tag)) return null;
            for (int i = 0; i < Categories.Count; i++)
            {
                if (string.Equals(Categories[i].Tag, tag, StringComparison.Ordinal))
                    return Categories[i];
            }
            return null;
        }

        /// <summary>
        /// Both tags must be non-empty. A category whose type matches the creation tag but lacks
        /// the option tag does not end the search; the loop moves on, so the result comes from the
        /// first category in list order that holds both tags.
        /// </summary>
        public ActionLookup? Lookup(string creationTag, string optionTag)
        {
            if (string.IsNullOrEmpty(creationTag) || string.IsNullOrEmpty(optionTag)) return null;
            for (int i = 0; i < Categories.Count; i++)
            {
                ActionCategory category = Categories[i];
                ActionType? type = category.FindActionType(creationTag);
                if (type == null) continue;
                ActionVariant? variant = type.FindVariant(optionTag);
                if (variant != null) return new ActionLookup(category, type, variant);
            }
            return null;
        }

        /// <summary>
        /// Category targets are checked first, then each variant's own targets. A type survives
        /// only if at least one of its variants survives, and a category only if at least one of
        /// its types survives. Hidden reasons, category targets and bindings are carried over
        /// unchanged. Example: a category with one type whose two variants both target other kinds
        /// is dropped entirely.
        /// </summary>
        public ActionCatalog For(CyneRex.TemplateManipulator.V4.CatalogTarget target)
        {
            List<ActionCategory> filteredCategories = new List<ActionCategory>(Categories.Count);
            for (int c = 0; c < Categories.Count; c++)
            {
                ActionCategory category = Categories[c];
                if (!category.AppliesTo(target)) continue;

                List<ActionType> filteredTypes = new List<ActionType>(category.Actions.Count);
                for (int a = 0; a < category.Actions.Count; a++)
                {
                    ActionType type = category.Actions[a];
                    List<ActionVariant> filteredVariants = new List<ActionVariant>(type.Variants.Count);
                    for (int v = 0; v < type.Variants.Count; v++)
                    {
                        ActionVariant variant = type.Variants[v];
                        if (variant.AppliesTo(target)) filteredVariants.Add(variant);
                    }
                    if (filteredVariants.Count == 0) continue;

                    filteredTypes.Add(new ActionType(
                        creationTag: type.CreationTag,
                        description: type.Description,
                        variants: filteredVariants,
                        hiddenReason: type.HiddenReason));
                }

                if (filteredTypes.Count == 0) continue;

                filteredCategories.Add(new ActionCategory(
                    tag: category.Tag,
                    title: category.Title,
                    summary: category.Summary,
                    actions: filteredTypes,
                    targets: category.Targets,
                    bindings: category.Bindings,
                    bindingDiscriminator: category.BindingDiscriminator));
            }
            return new ActionCatalog(filteredCategories);
        }
    }
}
