using System;

namespace CyneRex.TemplateManipulator.Schema.Model
{
    /// <summary>A result of an action. <see cref="Name"/> is the result's field name
    /// (e.g. "OutputVariable"); <see cref="Description"/> is an optional <see cref="ResourceRef"/>.</summary>
    public sealed class ResultDefinition
    {
        public string Name { get; }
        public ResourceRef? Description { get; }
        /// <summary>True when this result must be bound. <c>false</c> by default.</summary>
        public bool Required { get; }
        /// <summary>Optional condition on a sibling parameter under which this result is
        /// required; <c>null</c> when there is none.</summary>
        public RequiredWhenCondition RequiredWhen { get; }

        /// <summary>
        /// Shorthand for a result that is not required and has no condition.
        /// </summary>
        public ResultDefinition(string name, ResourceRef? description)
            : this(name, description, false, null) { }

        /// <summary>
        /// Only the name is validated. Required and RequiredWhen are stored independently, so both
        /// may be set at once.
        /// </summary>
        public ResultDefinition(string name, ResourceRef? description, bool required, RequiredWhenCondition requiredWhen)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Result name must not be empty.", nameof(name));
            Name = name;
            Description = description;
            Required = required;
            RequiredWhen = requiredWhen;
        }
    }
}
