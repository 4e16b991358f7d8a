using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;
using CyneRex.TemplateManipulator.V4.Enums;

namespace CyneRex.TemplateManipulator.Schema.Builder
{
    /// <summary>Entry point of the category files: <c>Category.Define(...)...Build()</c>.</summary>
    public static class Category
    {
        public static CategoryBuilder Define(ActionAvailableTypeV4 category) => new CategoryBuilder(Tags.Of(category));
    }

    /// <summary>Collects categories into the <see cref="ActionCatalog"/>.</summary>
    public sealed class ActionCatalogBuilder
    {
        private readonly List<ActionCategory> _categories = new List<ActionCategory>();

        public ActionCatalogBuilder Add(ActionCategory category)
        {
            _categories.Add(category);
            return this;
        }

        public ActionCatalog Build() => new ActionCatalog(_categories.ToArray());
    }

    /// <summary>Resource text of the category files.</summary>
    public static class R
    {
        public static ResourceRef Res(string text) => ResourceRef.Literal(text);
    }

    /// <summary>
    /// Turns enum members into catalog tags: the member's <see cref="EnumMemberAttribute"/> value
    /// where it has one (the tag the product uses), else the member name.
    /// </summary>
    internal static class Tags
    {
        public static string Of(Enum value)
        {
            string name = value.ToString();
            FieldInfo? field = value.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field?.GetCustomAttribute<EnumMemberAttribute>()?.Value ?? name;
        }

        public static string[] All<TEnum>() where TEnum : struct, Enum
        {
            TEnum[] values = Enum.GetValues<TEnum>();
            string[] tags = new string[values.Length];
            for (int i = 0; i < values.Length; i++) tags[i] = Of(values[i]);
            return tags;
        }

        public static string[] Of(object[] values)
        {
            string[] tags = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
                tags[i] = values[i] is Enum e ? Of(e) : Convert.ToString(values[i]) ?? string.Empty;
            return tags;
        }
    }

    /// <summary>One category: title, summary, targets, element-finder bindings and its action types.</summary>
    public sealed class CategoryBuilder
    {
        private readonly string _tag;
        private readonly List<ActionType> _actions = new List<ActionType>();
        private ResourceRef _title;
        private ResourceRef? _summary;
        private CatalogTarget[]? _targets;
        private BindingDefinition[]? _bindings;
        private string? _bindingDiscriminator;

        internal CategoryBuilder(string tag)
        {
            _tag = tag;
        }

        public CategoryBuilder Title(ResourceRef title)
        {
            _title = title;
            return this;
        }

        public CategoryBuilder Summary(ResourceRef summary)
        {
            _summary = summary;
            return this;
        }

        public CategoryBuilder Targets(params CatalogTarget[] targets)
        {
            _targets = targets;
            return this;
        }

        /// <summary>The element finders of the category, chosen by the value of <paramref name="discriminator"/>.</summary>
        public CategoryBuilder Bindings(string discriminator, params BindingDefinition[] bindings)
        {
            _bindingDiscriminator = discriminator;
            _bindings = bindings;
            return this;
        }

        /// <summary>An action type with creation tag <c>action|&lt;category&gt;|&lt;action&gt;</c>.</summary>
        public CategoryBuilder Action<TEnum>(TEnum action, ResourceRef summary, System.Action<ActionTypeBuilder> build)
            where TEnum : struct, Enum
        {
            ActionTypeBuilder type = new ActionTypeBuilder();
            build(type);
            _actions.Add(type.Build("action|" + _tag + "|" + Tags.Of(action), summary));
            return this;
        }

        public ActionCategory Build() =>
            new ActionCategory(_tag, _title, _summary, _actions.ToArray(), _targets, _bindings, _bindingDiscriminator);
    }

    /// <summary>The variants (option tags) of one action type.</summary>
    public sealed class ActionTypeBuilder
    {
        private readonly List<ActionVariant> _variants = new List<ActionVariant>();
        private string? _hiddenReason;

        internal ActionTypeBuilder() { }

        public ActionTypeBuilder Variant(Enum option, ResourceRef description, System.Action<VariantBuilder> build)
        {
            VariantBuilder variant = new VariantBuilder();
            build(variant);
            _variants.Add(variant.Build(Tags.Of(option), description));
            return this;
        }

        /// <summary>Keeps the action in the catalog but hides it from the AI, with the reason.</summary>
        public ActionTypeBuilder Hidden(string reason)
        {
            _hiddenReason = reason;
            return this;
        }

        internal ActionType Build(string creationTag, ResourceRef description) =>
            new ActionType(creationTag, description, _variants.ToArray(), _hiddenReason);
    }
}
