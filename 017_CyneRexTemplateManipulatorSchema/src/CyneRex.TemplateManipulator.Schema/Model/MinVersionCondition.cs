using System;
using System.Collections.Generic;

namespace CyneRex.TemplateManipulator.Schema.Model
{
    /// <summary>A minimum-version condition is triggered by the value of a specific parameter:
    /// an exact match (<see cref="MinVersionConditionMode.Equals"/>, the default), a value that
    /// matches none of the trigger values, or a "value is set" check.</summary>
    public sealed class MinVersionCondition
    {
        public string ParameterName { get; }
        public IReadOnlyList<string> TriggerValues { get; }
        public MinVersionConditionMode Mode { get; }

        public MinVersionCondition(string parameterName, IReadOnlyList<string> triggerValues,
                                   MinVersionConditionMode mode = MinVersionConditionMode.Equals)
        {
            if (string.IsNullOrEmpty(parameterName)) throw new ArgumentException("Parameter name must not be empty.", nameof(parameterName));
            ParameterName = parameterName;
            // A null list becomes empty. In Equals mode an empty list never matches, while in
            // NotEqual mode any non-blank value matches.
            TriggerValues = triggerValues ?? Array.Empty<string>();
            Mode = mode;
        }

        /// <summary>Evaluate against the current value of the named parameter, per this
        /// condition's <see cref="Mode"/>.</summary>
        public bool Matches(string currentParameterValue)
        {
            switch (Mode)
            {
                case MinVersionConditionMode.NotEmpty:
                    // Whitespace-only values count as unset.
                    return !string.IsNullOrWhiteSpace(currentParameterValue);
                case MinVersionConditionMode.NotEqual:
                    // Blank values never match, so an unset parameter does not trigger the rule
                    // even though it differs from every trigger value.
                    if (string.IsNullOrWhiteSpace(currentParameterValue)) return false;
                    for (int i = 0; i < TriggerValues.Count; i++)
                        if (string.Equals(TriggerValues[i], currentParameterValue, StringComparison.Ordinal)) return false;
                    return true;
                // Equals mode, and any mode value not listed above. Only null is rejected, so ""
                // or whitespace matches if it is a trigger value. The ordinal comparison is
                // case-sensitive: "True" does not match "true".
                default:
                    if (currentParameterValue == null) return false;
                    for (int i = 0; i < TriggerValues.Count; i++)
                        if (string.Equals(TriggerValues[i], currentParameterValue, StringComparison.Ordinal)) return true;
                    return false;
            }
        }
    }

    /// <summary>When ALL of a rule's conditions match the action's parameter values (AND), the
    /// action requires at least <see cref="Version"/>.</summary>
    public sealed class MinVersionRule
    {
        /// <summary>Every condition must hold (AND) for this rule to apply.</summary>
        public IReadOnlyList<MinVersionCondition> Conditions { get; }
        public Version Version { get; }

        public MinVersionRule(IReadOnlyList<MinVersionCondition> conditions, Version version)
        {
            // An empty AND would hold for every action, so at least one condition is required.
            if (conditions == null || conditions.Count == 0)
                throw new ArgumentException("MinVersionRule requires at least one condition.", nameof(conditions));
            Conditions = conditions;
            Version = version ?? throw new ArgumentNullException(nameof(version));
        }

        /// <summary>Single-condition convenience — one condition with exact-match semantics
        /// against any value in the list.</summary>
        public MinVersionRule(string parameterName, IReadOnlyList<string> triggerValues, Version version)
            : this(new[] { new MinVersionCondition(parameterName, triggerValues) }, version) { }

        /// <summary>Evaluates every condition against the given parameter values; a missing
        /// parameter is evaluated as <c>null</c>.</summary>
        public bool Matches(IReadOnlyDictionary<string, string> parameters)
        {
            for (int i = 0; i < Conditions.Count; i++)
            {
                var condition = Conditions[i];
                // A missing key leaves value null, and null fails every mode. parameters must not
                // be null.
                parameters.TryGetValue(condition.ParameterName, out var value);
                // Stops at the first condition that fails.
                if (!condition.Matches(value)) return false;
            }
            return true;
        }
    }
}
