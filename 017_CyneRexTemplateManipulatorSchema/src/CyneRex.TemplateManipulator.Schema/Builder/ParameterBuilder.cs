using System;
using CyneRex.TemplateManipulator.Schema.Model;

namespace CyneRex.TemplateManipulator.Schema.Builder
{
    /// <summary>One parameter of a variant.</summary>
    public sealed class ParameterBuilder
    {
        private readonly string _name;
        private ParameterKind _kind;
        private ResourceRef? _description;
        private bool _required;
        private RequiredWhenCondition? _requiredWhen;
        private string[]? _values;
        private string? _example;
        private string? _format;
        private double? _minValue;
        private double? _maxValue;
        private bool _hidden;
        private string[]? _disallowedMacros;
        private string? _disallowedMacrosReason;
        private bool _isExpression;

        internal ParameterBuilder(string name)
        {
            _name = name;
        }

        public ParameterBuilder OfKind(ParameterKind kind)
        {
            _kind = kind;
            return this;
        }

        public ParameterBuilder Required()
        {
            _required = true;
            return this;
        }

        /// <summary>Required when <paramref name="parameter"/> holds one of <paramref name="values"/> (enum members or strings).</summary>
        public ParameterBuilder RequiredWhen(Enum parameter, params object[] values)
        {
            _requiredWhen = new RequiredWhenCondition(Tags.Of(parameter), Tags.Of(values));
            return this;
        }

        public ParameterBuilder Description(ResourceRef description)
        {
            _description = description;
            return this;
        }

        public ParameterBuilder Values(params string[] values)
        {
            _values = values.Length == 0 ? null : values;
            return this;
        }

        /// <summary>The members of <typeparamref name="TEnum"/> are the possible values.</summary>
        public ParameterBuilder Values<TEnum>() where TEnum : struct, Enum => Values(Tags.All<TEnum>());

        public ParameterBuilder Example(string example)
        {
            _example = example;
            return this;
        }

        public ParameterBuilder MinValue(double minValue)
        {
            _minValue = minValue;
            return this;
        }

        public ParameterBuilder Range(double minValue, double maxValue)
        {
            _minValue = minValue;
            _maxValue = maxValue;
            return this;
        }

        /// <summary>A regular expression the whole value must match.</summary>
        public ParameterBuilder Format(string format)
        {
            _format = format;
            return this;
        }

        public ParameterBuilder Hidden()
        {
            _hidden = true;
            return this;
        }

        /// <summary>Macros (e.g. <c>{-Page.Text-}</c>) that must not appear at the top level of the value.</summary>
        public ParameterBuilder DisallowMacros(string reason, params string[] macros)
        {
            _disallowedMacrosReason = reason;
            _disallowedMacros = macros;
            return this;
        }

        public ParameterBuilder EvaluatedAsExpression()
        {
            _isExpression = true;
            return this;
        }

        internal ParameterDefinition Build() =>
            new ParameterDefinition(_name, _kind, _description, _required, _requiredWhen, _values, _example, _format,
                null, _minValue, _maxValue, _hidden, _disallowedMacros, _disallowedMacrosReason, _isExpression);
    }

    /// <summary>One result (output binding) of a variant.</summary>
    public sealed class ResultBuilder
    {
        private readonly string _name;
        private ResourceRef? _description;
        private bool _required;
        private RequiredWhenCondition? _requiredWhen;

        internal ResultBuilder(string name)
        {
            _name = name;
        }

        public ResultBuilder Required()
        {
            _required = true;
            return this;
        }

        public ResultBuilder RequiredWhen(Enum parameter, params object[] values)
        {
            _requiredWhen = new RequiredWhenCondition(Tags.Of(parameter), Tags.Of(values));
            return this;
        }

        public ResultBuilder Description(ResourceRef description)
        {
            _description = description;
            return this;
        }

        internal ResultDefinition Build() => new ResultDefinition(_name, _description, _required, _requiredWhen);
    }
}
