/*
 * Describes the shapes a category's binding may take. Each binding is chosen by a discriminator
 * value and lists flat fields plus nested arrays whose elements carry their own fields.
 * ParameterValidator.ValidateBindings picks a binding by its DiscriminatorValue and checks its
 * Name against the variant's accepted names. It then runs every field rule against the payload and
 * against each nested-array element.
 */
using System;
using System.Collections.Generic;

namespace CyneRex.TemplateManipulator.Schema.Model
{
    public sealed class BindingDefinition
    {
        public string Name { get; }
        public ResourceRef? Description { get; }

        /// <summary>
        /// Value of the category's discriminator parameter that selects this binding; it is matched
        /// ordinally.
        /// </summary>
        public string DiscriminatorValue { get; }

        public IReadOnlyList<BindingFieldDefinition> Fields { get; }

        public IReadOnlyList<BindingNestedArrayDefinition> NestedArrays { get; }

        public BindingDefinition(
            string name,
            string discriminatorValue,
            ResourceRef? description,
            IReadOnlyList<BindingFieldDefinition> fields,
            IReadOnlyList<BindingNestedArrayDefinition>? nestedArrays = null)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Binding name must not be empty.", nameof(name));

            Name = name;
            // A null discriminator becomes the empty string. ValidateBindings returns early on an
            // empty discriminator value, so such a binding is never selected.
            DiscriminatorValue = discriminatorValue ?? string.Empty;
            Description = description;
            Fields = fields ?? Array.Empty<BindingFieldDefinition>();
            NestedArrays = nestedArrays ?? Array.Empty<BindingNestedArrayDefinition>();
        }

        /// <summary>
        /// Ordinal search over Fields by name; the first match wins.
        /// </summary>
        public BindingFieldDefinition? FindField(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            for (int i = 0; i < Fields.Count; i++)
            {
                if (string.Equals(Fields[i].Name, name, StringComparison.Ordinal))
                    return Fields[i];
            }
            return null;
        }
    }

    public sealed class BindingFieldDefinition
    {
        public string Name { get; }
        public ParameterKind Kind { get; }
        public ResourceRef? Description { get; }
        /// <summary>
        /// ValidateField treats an empty string the same as a missing value, so a required field
        /// fails on both.
        /// </summary>
        public bool Required { get; }
        /// <summary>
        /// Null or empty means any value is accepted. Otherwise ValidateField requires an exact,
        /// case-sensitive match, unless the value contains a macro.
        /// </summary>
        public IReadOnlyList<string>? PossibleValues { get; }
        public string? Example { get; }
        public string? DefaultValue { get; }

        public BindingFieldDefinition(
            string name,
            ParameterKind kind,
            ResourceRef? description,
            bool required,
            IReadOnlyList<string>? possibleValues = null,
            string? example = null,
            string? defaultValue = null)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Field name must not be empty.", nameof(name));

            Name = name;
            Kind = kind;
            Description = description;
            Required = required;
            PossibleValues = possibleValues;
            Example = example;
            DefaultValue = defaultValue;
        }
    }

    public sealed class BindingNestedArrayDefinition
    {
        public string Name { get; }
        public ResourceRef? Description { get; }

        /// <summary>
        /// When set, an array with zero elements yields BINDING_NESTED_ARRAY_EMPTY, and no element
        /// checks run for it.
        /// </summary>
        public bool MinOneRequired { get; }

        /// <summary>
        /// Rules applied to every element, with error paths such as 'binding.items[2].field'.
        /// </summary>
        public IReadOnlyList<BindingFieldDefinition> ElementFields { get; }

        public BindingNestedArrayDefinition(
            string name,
            ResourceRef? description,
            bool minOneRequired,
            IReadOnlyList<BindingFieldDefinition> elementFields)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Nested-array name must not be empty.", nameof(name));

            Name = name;
            Description = description;
            MinOneRequired = minOneRequired;
            ElementFields = elementFields ?? Array.Empty<BindingFieldDefinition>();
        }
    }
}
