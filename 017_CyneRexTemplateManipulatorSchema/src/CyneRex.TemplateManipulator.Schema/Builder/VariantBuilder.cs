using System;
using System.Collections.Generic;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;

namespace CyneRex.TemplateManipulator.Schema.Builder
{
    /// <summary>One variant: its parameters, results, targets, minimum versions and accepted bindings.</summary>
    public sealed class VariantBuilder
    {
        /// <summary>Schema version of the V4 catalog.</summary>
        private const int SchemaVersion = 4;

        private readonly List<ParameterDefinition> _parameters = new List<ParameterDefinition>();
        private readonly List<ResultDefinition> _results = new List<ResultDefinition>();
        private readonly List<MinVersionRule> _minVersionRules = new List<MinVersionRule>();
        private CatalogTarget[]? _targets;
        private Version? _minVersion;
        private string[]? _acceptedBindings;

        internal VariantBuilder() { }

        public VariantBuilder Param(Enum name, System.Action<ParameterBuilder> build)
        {
            ParameterBuilder parameter = new ParameterBuilder(Tags.Of(name));
            build(parameter);
            _parameters.Add(parameter.Build());
            return this;
        }

        public VariantBuilder Result(string name, ResourceRef description)
        {
            _results.Add(new ResultDefinition(name, description));
            return this;
        }

        public VariantBuilder Result(string name, string desc) => Result(name, (ResourceRef)desc);

        public VariantBuilder Result(string name, System.Action<ResultBuilder> build)
        {
            ResultBuilder result = new ResultBuilder(name);
            build(result);
            _results.Add(result.Build());
            return this;
        }

        public VariantBuilder Targets(params CatalogTarget[] targets)
        {
            _targets = targets;
            return this;
        }

        public VariantBuilder MinVersion(string minVersion)
        {
            _minVersion = Version.Parse(minVersion);
            return this;
        }

        /// <summary>Requires <paramref name="version"/> when the parameter holds one of <paramref name="values"/>.</summary>
        public VariantBuilder MinVersionWhen(Enum parameter, string version, params string[] values) =>
            Rule(version, new MinVersionCondition(Tags.Of(parameter), values));

        public VariantBuilder MinVersionWhenNotEmpty(Enum parameter, string version) =>
            Rule(version, new MinVersionCondition(Tags.Of(parameter), null, MinVersionConditionMode.NotEmpty));

        public VariantBuilder MinVersionWhenNotEqual(Enum parameter, string version, params string[] values) =>
            Rule(version, new MinVersionCondition(Tags.Of(parameter), values, MinVersionConditionMode.NotEqual));

        /// <summary>Requires <paramref name="version"/> when every (parameter, values) condition holds.</summary>
        public VariantBuilder MinVersionWhenAll(string version, params (string Parameter, string[] Values)[] conditions)
        {
            MinVersionCondition[] all = new MinVersionCondition[conditions.Length];
            for (int i = 0; i < conditions.Length; i++)
                all[i] = new MinVersionCondition(conditions[i].Parameter, conditions[i].Values);
            _minVersionRules.Add(new MinVersionRule(all, Version.Parse(version)));
            return this;
        }

        /// <summary>The category bindings (element finders) this variant accepts, by binding name.</summary>
        public VariantBuilder AcceptsBindings(params string[] names)
        {
            _acceptedBindings = names;
            return this;
        }

        private VariantBuilder Rule(string version, MinVersionCondition condition)
        {
            _minVersionRules.Add(new MinVersionRule(new[] { condition }, Version.Parse(version)));
            return this;
        }

        internal ActionVariant Build(string optionTag, ResourceRef description) =>
            new ActionVariant(optionTag, description, _parameters.ToArray(), _results.ToArray(), SchemaVersion,
                _targets, _minVersion, _minVersionRules.ToArray(), _acceptedBindings);
    }
}
