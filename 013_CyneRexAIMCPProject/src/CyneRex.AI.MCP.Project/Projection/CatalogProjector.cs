/*
 * Turns the schema's ActionCatalog tree into DTOs by walking it from the top down. Categories
 * project their visible actions and any bindings, each action type projects its variants, and each
 * variant projects its visible parameters and all results. Bindings project their fields and
 * nested arrays, and nested arrays reuse the binding-field projector. Every localizable text value
 * goes through Resolve.
 */
using CyneRex.AI.MCP.Project.DTOs;
using CyneRex.TemplateManipulator.Schema.Model;

namespace CyneRex.AI.MCP.Project.Projection;

/// <summary>
/// Projects the schema module's immutable <see cref="ActionCatalog"/> record into a
/// JSON-serializable <see cref="ActionCatalogDto"/> for MCP clients.
/// Strips hidden actions and parameters; resolves <see cref="ResourceRef"/> to flat strings.
/// Stateless and pure — no IO, no logging.
/// </summary>
internal static class CatalogProjector
{
    /// <summary>
    /// Category order in the output follows catalog.Categories. ToList fills the DTO with a list
    /// rather than a deferred query over the source catalog.
    /// </summary>
    public static ActionCatalogDto Project(ActionCatalog catalog)
    {
        return new ActionCatalogDto
        {
            Categories = catalog.Categories.Select(ProjectCategory).ToList()
        };
    }

    /// <summary>
    /// Title is always resolved, and Resolve falls back to an empty string. An optional Summary
    /// with no value becomes null instead.
    /// </summary>
    private static ActionCategoryDto ProjectCategory(ActionCategory c)
    {
        // Hidden actions are filtered out before projection, so none of their variants reach the
        // DTO. A category with zero bindings gets Bindings = null rather than an empty list.
        // BindingDiscriminator is copied either way.
        return new ActionCategoryDto
        {
            Tag = c.Tag,
            Title = Resolve(c.Title),
            Summary = c.Summary.HasValue ? Resolve(c.Summary.Value) : null,
            Actions = c.Actions.Where(a => !a.Hidden).Select(ProjectActionType).ToList(),
            Bindings = c.Bindings.Count == 0 ? null : c.Bindings.Select(ProjectBinding).ToList(),
            BindingDiscriminator = c.BindingDiscriminator
        };
    }

    private static ActionTypeDto ProjectActionType(ActionType t)
    {
        return new ActionTypeDto
        {
            CreationTag = t.CreationTag,
            Description = Resolve(t.Description),
            Variants = t.Variants.Select(ProjectVariant).ToList()
        };
    }

    private static ActionVariantDto ProjectVariant(ActionVariant v)
    {
        // Parameters marked Hidden are dropped, but every result is kept. AcceptedBindings follows
        // the same rule as category bindings: an empty collection becomes null.
        return new ActionVariantDto
        {
            OptionTag = v.OptionTag,
            Description = Resolve(v.Description),
            Parameters = v.Parameters.Where(p => !p.Hidden).Select(ProjectParameter).ToList(),
            Results = v.Results.Select(ProjectResult).ToList(),
            SchemaVersion = v.SchemaVersion,
            AcceptedBindings = v.AcceptedBindings.Count == 0 ? null : v.AcceptedBindings.ToList()
        };
    }

    private static BindingDto ProjectBinding(BindingDefinition b)
    {
        // A binding's fields and nested arrays are always emitted as lists, even when empty,
        // unlike the null-for-empty rule used for category bindings.
        return new BindingDto
        {
            Name = b.Name,
            DiscriminatorValue = b.DiscriminatorValue,
            Description = b.Description.HasValue ? Resolve(b.Description.Value) : null,
            Fields = b.Fields.Select(ProjectBindingField).ToList(),
            NestedArrays = b.NestedArrays.Select(ProjectBindingNestedArray).ToList()
        };
    }

    private static BindingFieldDto ProjectBindingField(BindingFieldDefinition f)
    {
        // Kind is emitted as its enum member name via ToString. A null PossibleValues stays null,
        // and otherwise it is copied into a new list.
        return new BindingFieldDto
        {
            Name = f.Name,
            Kind = f.Kind.ToString(),
            Description = f.Description.HasValue ? Resolve(f.Description.Value) : null,
            Required = f.Required,
            PossibleValues = f.PossibleValues?.ToList(),
            Example = f.Example
        };
    }

    private static BindingNestedArrayDto ProjectBindingNestedArray(BindingNestedArrayDefinition n)
    {
        // Element fields use ProjectBindingField, so elements of a nested array have the same DTO
        // shape as top-level binding fields.
        return new BindingNestedArrayDto
        {
            Name = n.Name,
            Description = n.Description.HasValue ? Resolve(n.Description.Value) : null,
            MinOneRequired = n.MinOneRequired,
            ElementFields = n.ElementFields.Select(ProjectBindingField).ToList()
        };
    }

    private static ParameterDto ProjectParameter(ParameterDefinition p)
    {
        // A RequiredWhenDto is built only when the source has a RequiredWhen, and its trigger
        // values are copied into a list. Format, default, min and max are passed through
        // unchanged.
        return new ParameterDto
        {
            Name = p.Name,
            Description = p.Description.HasValue ? Resolve(p.Description.Value) : null,
            Kind = p.Kind.ToString(),
            Required = p.Required,
            RequiredWhen = p.RequiredWhen is null
                ? null
                : new RequiredWhenDto
                {
                    ParameterName = p.RequiredWhen.ParameterName,
                    ValuesThatRequire = p.RequiredWhen.ValuesThatRequire.ToList()
                },
            PossibleValues = p.PossibleValues?.ToList(),
            Example = p.Example,
            Format = p.Format,
            DefaultValue = p.DefaultValue,
            MinValue = p.MinValue,
            MaxValue = p.MaxValue
        };
    }

    private static ResultDto ProjectResult(ResultDefinition r)
    {
        // When a result has no description, Description is null rather than the empty-string
        // fallback from Resolve.
        return new ResultDto
        {
            Name = r.Name,
            Description = r.Description.HasValue ? Resolve(r.Description.Value) : null
        };
    }

    /// <summary>
    /// Resolves a <see cref="ResourceRef"/> to its inline value.
    /// When only a key is present (no inline value), returns the key itself
    /// rather than an empty string.
    /// </summary>
    private static string Resolve(ResourceRef r) => r.LiteralText ?? r.ResourceKey ?? string.Empty;
}
