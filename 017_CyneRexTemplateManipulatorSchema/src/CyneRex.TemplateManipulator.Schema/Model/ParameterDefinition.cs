using System;
using System.Collections.Generic;

namespace CyneRex.TemplateManipulator.Schema.Model
{
    /// <summary>One parameter for an action. <see cref="Name"/> is the field name;
    /// <see cref="Description"/> is an optional <see cref="ResourceRef"/> for field tooltips / docs.</summary>
    public sealed class ParameterDefinition
    {
        public string Name { get; }
        public ParameterKind Kind { get; }
        public ResourceRef? Description { get; }
        public bool Required { get; }
        public RequiredWhenCondition RequiredWhen { get; }
        public IReadOnlyList<string> PossibleValues { get; }
        public string Example { get; }
        public string Format { get; }
        public string DefaultValue { get; }
        /// <summary>Minimum value for <see cref="ParameterKind.Int"/> / <see cref="ParameterKind.Double"/>
        /// fields. <c>null</c> = unbounded.</summary>
        public double? MinValue { get; }
        /// <summary>Maximum value — see <see cref="MinValue"/>.</summary>
        public double? MaxValue { get; }
        /// <summary>True when this field is a hidden implementation detail that is not shown to the user.</summary>
        public bool Hidden { get; }
        /// <summary>Macro <c>id</c>s that must NOT appear in a bound string value. Pairs with
        /// <see cref="DisallowedMacrosReason"/> for the validator's diagnostic message.</summary>
        public IReadOnlyList<string> DisallowedMacros { get; }
        /// <summary>Human-readable explanation of why <see cref="DisallowedMacros"/> are rejected on
        /// this field.</summary>
        public string DisallowedMacrosReason { get; }
        /// <summary>True when this field's value is treated as an expression.</summary>
        public bool IsExpression { get; }

        /// <summary>
        /// Only the name is validated. Lists and bounds are stored as given, so PossibleValues and
        /// DisallowedMacros may be null, and MinValue is not checked against MaxValue.
        /// </summary>
        public ParameterDefinition(string name, ParameterKind kind,
                                   ResourceRef? description, bool required,
                                   RequiredWhenCondition requiredWhen,
                                   IReadOnlyList<string> possibleValues, string example,
                                   string format, string defaultValue,
                                   double? minValue = null, double? maxValue = null,
                                   bool hidden = false,
                                   IReadOnlyList<string> disallowedMacros = null,
                                   string disallowedMacrosReason = null,
                                   bool isExpression = false)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Parameter name must not be empty.", nameof(name));
            Name = name;
            Kind = kind;
            Description = description;
            Required = required;
            RequiredWhen = requiredWhen;
            PossibleValues = possibleValues;
            Example = example;
            Format = format;
            DefaultValue = defaultValue;
            MinValue = minValue;
            MaxValue = maxValue;
            Hidden = hidden;
            DisallowedMacros = disallowedMacros;
            DisallowedMacrosReason = disallowedMacrosReason;
            IsExpression = isExpression;
        }

        /// <summary>True when the field is effectively required given the current values of the
        /// action's other parameters — unconditionally required, or required because its
        /// <see cref="RequiredWhen"/> condition is satisfied.</summary>
        public bool IsRequiredGiven(IReadOnlyDictionary<string, string> otherParameterValues)
        {
            // Required takes precedence over RequiredWhen. These early returns are the only paths
            // that tolerate a null dictionary.
            if (Required) return true;
            if (RequiredWhen == null) return false;
            // If the controlling parameter is absent, value stays null and the field is treated as
            // not required.
            otherParameterValues.TryGetValue(RequiredWhen.ParameterName, out var value);
            return RequiredWhen.IsSatisfiedBy(value);
        }
    }

    /// <summary>A conditional-requirement rule for an optional <see cref="ParameterDefinition"/>:
    /// the field is required only when another named parameter holds one of the listed values.</summary>
    public sealed class RequiredWhenCondition
    {
        public string ParameterName { get; }
        public IReadOnlyList<string> ValuesThatRequire { get; }

        public RequiredWhenCondition(string parameterName, IReadOnlyList<string> valuesThatRequire)
        {
            if (string.IsNullOrEmpty(parameterName)) throw new ArgumentException("Parameter name must not be empty.", nameof(parameterName));
            ParameterName = parameterName;
            // A null list becomes empty, and an empty list is never satisfied.
            ValuesThatRequire = valuesThatRequire ?? Array.Empty<string>();
        }

        public bool IsSatisfiedBy(string otherParameterValue)
        {
            // A null value never satisfies the condition. Matching is exact and ordinal, so "Yes"
            // does not satisfy a rule listing "yes".
            if (otherParameterValue == null) return false;
            for (int i = 0; i < ValuesThatRequire.Count; i++)
                if (string.Equals(ValuesThatRequire[i], otherParameterValue, StringComparison.Ordinal)) return true;
            return false;
        }
    }
}
