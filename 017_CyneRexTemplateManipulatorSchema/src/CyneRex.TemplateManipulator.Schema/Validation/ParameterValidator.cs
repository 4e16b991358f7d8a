/*
 * Checks supplied values against the schema model and collects every problem as a ValidationError
 * instead of stopping at the first. Validate covers a variant's parameters: unknown names,
 * required and conditionally required values, allowed values, numeric ranges, JSON shape, macro
 * rules and regex formats. When results are given, it also checks the variant's results.
 * ValidateBindings checks the category binding selected by a discriminator value and that
 * binding's fields. Values containing the macro opener '{-' skip the literal checks and go through
 * macro checks instead; compiled format patterns are shared across calls through a static
 * thread-safe cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using CyneRex.TemplateManipulator.Schema.Model;

namespace CyneRex.TemplateManipulator.Schema.Validation
{
    public static class ParameterValidator
    {
        /// <summary>
        /// Keyed by the raw Format string. The value is the anchored regex, or null when the
        /// pattern fails to compile, so a bad pattern is compiled once and then ignored. GetOrAdd
        /// may run the factory more than once under contention, which only costs a duplicate
        /// compile.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Regex> _formatCache =
            new ConcurrentDictionary<string, Regex>();

        /// <summary>
        /// Returns Success when there is nothing to check: no category or variant, no discriminator
        /// or bindings on the category, no accepted bindings on the variant, or a discriminator
        /// value that is empty or a macro. It stops at the first selection error, either an unknown
        /// value or a binding the variant does not accept. Once a binding is chosen, it gathers all
        /// field and nested-array errors.
        /// </summary>
        public static ValidationResult ValidateBindings(
            CyneRex.TemplateManipulator.Schema.Model.ActionCategory? category,
            CyneRex.TemplateManipulator.Schema.Model.ActionVariant? variant,
            string? discriminatorValue,
            IBindingPayload? payload)
        {
            if (category == null || variant == null)
                return ValidationResult.Success;

            if (string.IsNullOrEmpty(category.BindingDiscriminator) || category.Bindings.Count == 0)
                return ValidationResult.Success;

            if (variant.AcceptedBindings.Count == 0)
                return ValidationResult.Success;

            // A macro discriminator cannot be matched to a binding until its text is known, so it
            // is accepted as is.
            if (string.IsNullOrEmpty(discriminatorValue) || ContainsMacro(discriminatorValue!))
                return ValidationResult.Success;

            string discriminatorName = category.BindingDiscriminator!;

            List<ValidationError> errors = new List<ValidationError>();

            // Selects the first binding whose DiscriminatorValue equals the value exactly; later
            // duplicates are never reached.
            BindingDefinition? selected = null;
            for (int i = 0; i < category.Bindings.Count; i++)
            {
                if (string.Equals(category.Bindings[i].DiscriminatorValue, discriminatorValue, StringComparison.Ordinal))
                {
                    selected = category.Bindings[i];
                    break;
                }
            }

            if (selected == null)
            {
                // Expected lists every declared discriminator value, so callers can offer the
                // valid choices.
                errors.Add(new ValidationError(
                    parameterName: discriminatorName,
                    code: "UNKNOWN_BINDING",
                    message: "Discriminator value '" + discriminatorValue + "' does not match any binding declared on category '" + category.Tag + "'.",
                    expected: category.Bindings.Select(b => b.DiscriminatorValue).ToArray(),
                    got: discriminatorValue));
                return new ValidationResult(errors);
            }

            // AcceptedBindings holds binding names, so the check uses selected.Name, while Got
            // still reports the discriminator value the caller sent.
            if (!variant.AcceptedBindings.Contains(selected.Name))
            {
                errors.Add(new ValidationError(
                    parameterName: discriminatorName,
                    code: "BINDING_NOT_ALLOWED",
                    message: "Binding '" + selected.Name + "' is not accepted by variant '" + variant.OptionTag + "'. " +
                             "Accepted: [" + string.Join(", ", variant.AcceptedBindings) + "].",
                    expected: variant.AcceptedBindings.ToArray(),
                    got: discriminatorValue));
                return new ValidationResult(errors);
            }

            // A null payload is replaced with DictionaryBindingPayload.Empty, so the field loops
            // below still run rather than being skipped.
            if (payload == null)
                payload = DictionaryBindingPayload.Empty;

            for (int f = 0; f < selected.Fields.Count; f++)
            {
                // An error path is the binding name plus the field name; for example, binding
                // 'auth' with field 'token' reports 'auth.token'.
                ValidateField(errors, payload, selected.Fields[f], selected.Name + "." + selected.Fields[f].Name);
            }

            for (int n = 0; n < selected.NestedArrays.Count; n++)
            {
                BindingNestedArrayDefinition nested = selected.NestedArrays[n];
                IReadOnlyList<IBindingPayload> elements = payload.GetNestedArray(nested.Name);

                // An empty array fails only when MinOneRequired is set. The continue skips the
                // element loop, which has no elements to visit here anyway.
                if (nested.MinOneRequired && elements.Count == 0)
                {
                    errors.Add(new ValidationError(
                        parameterName: selected.Name + "." + nested.Name,
                        code: "BINDING_NESTED_ARRAY_EMPTY",
                        message: "Nested array '" + nested.Name + "' on binding '" + selected.Name + "' must contain at least one element.",
                        expected: null,
                        got: "(empty)"));
                    continue;
                }

                for (int e = 0; e < elements.Count; e++)
                {
                    IBindingPayload element = elements[e];
                    // Element paths include the index. For example, nested array 'headers' on
                    // binding 'auth', element 0, field 'name' gives 'auth.headers[0].name'.
                    string elementPathPrefix = string.Format(
                        "{0}.{1}[{2}]", selected.Name, nested.Name, e);
                    for (int f = 0; f < nested.ElementFields.Count; f++)
                    {
                        ValidateField(errors, element, nested.ElementFields[f], elementPathPrefix + "." + nested.ElementFields[f].Name);
                    }
                }
            }

            if (errors.Count == 0)
                return ValidationResult.Success;
            return new ValidationResult(errors);
        }

        /// <summary>
        /// Checks one field of a binding or nested element. A missing or empty value fails only
        /// when the field is required. A present value is checked against PossibleValues unless it
        /// contains a macro. Results go into the shared errors list.
        /// </summary>
        private static void ValidateField(
            List<ValidationError> errors,
            IBindingPayload payload,
            BindingFieldDefinition field,
            string parameterPath)
        {
            string? value = payload.GetField(field.Name);
            bool hasValue = !string.IsNullOrEmpty(value);

            // A required failure returns at once, so the allowed-value check does not add a second
            // error for the same field.
            if (field.Required && !hasValue)
            {
                errors.Add(new ValidationError(
                    parameterName: parameterPath,
                    code: "BINDING_FIELD_REQUIRED",
                    message: "Field '" + field.Name + "' is required.",
                    expected: null,
                    got: value));
                return;
            }

            // Optional fields left empty, and macro values, are accepted without further checks.
            if (!hasValue || ContainsMacro(value!)) return;

            var fieldValues = field.PossibleValues;
            if (fieldValues != null && fieldValues.Count > 0 && !fieldValues.Contains(value!))
            {
                errors.Add(new ValidationError(
                    parameterName: parameterPath,
                    code: "BINDING_VALUE_NOT_ALLOWED",
                    message: "Value '" + value + "' is not allowed for '" + field.Name + "'. " +
                             "Expected one of: " + string.Join(", ", field.PossibleValues!) + ".",
                    expected: field.PossibleValues!.ToArray(),
                    got: value));
            }
        }

        /// <summary>
        /// Shorthand with no category and no results, so the result section of the full overload is
        /// skipped.
        /// </summary>
        public static ValidationResult Validate(
            ActionVariant? variant,
            IDictionary<string, string>? parameters)
        {
            return Validate(category: null, variant, parameters, results: null);
        }

        /// <summary>
        /// Shorthand without a category; results are checked when they are non-null.
        /// </summary>
        public static ValidationResult Validate(
            ActionVariant? variant,
            IDictionary<string, string>? parameters,
            IDictionary<string, string>? results)
        {
            return Validate(category: null, variant, parameters, results);
        }

        /// <summary>
        /// Runs three passes into one error list. First it reports unknown keys in parameters. Then
        /// it checks each parameter definition in the variant's declared order. Last, it checks
        /// results when results is non-null. A null variant yields Success; a null parameters
        /// dictionary behaves as empty, so every required parameter reports REQUIRED.
        /// </summary>
        public static ValidationResult Validate(
            ActionCategory? category,
            ActionVariant? variant,
            IDictionary<string, string>? parameters,
            IDictionary<string, string>? results = null)
        {
            if (variant == null)
                return ValidationResult.Success;

            // The local empty dictionary avoids null checks below; the caller's dictionary is only
            // read.
            IDictionary<string, string> safe = parameters ?? new Dictionary<string, string>(0);
            List<ValidationError> errors = new List<ValidationError>();

            // Ordinal set of declared names, used both to detect unknown keys and to list the
            // known names in the message.
            HashSet<string> known = new HashSet<string>(StringComparer.Ordinal);
            for (int i = 0; i < variant.Parameters.Count; i++)
                known.Add(variant.Parameters[i].Name);

            // Keys are compared case-sensitively, so 'Url' is unknown when the schema declares
            // 'url'.
            foreach (string key in safe.Keys)
            {
                if (!known.Contains(key))
                {
                    _ = safe.TryGetValue(key, out string? gotValue);
                    errors.Add(new ValidationError(
                        parameterName: key,
                        code: "UNKNOWN_PARAMETER",
                        message: "Unknown parameter '" + key + "'. Known parameters: " +
                                 string.Join(", ", known) + ".",
                        expected: known.ToArray(),
                        got: gotValue));
                }
            }

            for (int i = 0; i < variant.Parameters.Count; i++)
            {
                ParameterDefinition def = variant.Parameters[i];
                safe.TryGetValue(def.Name, out string? value);

                // An empty string counts as absent, both for required checks and for skipping the
                // value checks.
                bool hasValue = !string.IsNullOrEmpty(value);

                if (def.Required && !hasValue)
                {
                    errors.Add(new ValidationError(
                        parameterName: def.Name,
                        code: "REQUIRED",
                        message: "Parameter '" + def.Name + "' is required.",
                        expected: null,
                        got: value));
                    // A missing required parameter gets one error and no further checks.
                    continue;
                }

                // The condition is read against the same parameter dictionary. Its control value
                // is null when that parameter is absent, and IsSatisfiedBy decides whether that
                // value triggers the requirement.
                if (def.RequiredWhen != null && !hasValue)
                {
                    string? controlValue = null;
                    safe.TryGetValue(def.RequiredWhen.ParameterName, out controlValue);

                    if (def.RequiredWhen.IsSatisfiedBy(controlValue))
                    {
                        errors.Add(new ValidationError(
                            parameterName: def.Name,
                            code: "REQUIRED_WHEN",
                            message: "Parameter '" + def.Name + "' is required when '" +
                                     def.RequiredWhen.ParameterName + "' is one of [" +
                                     string.Join(", ", def.RequiredWhen.ValuesThatRequire) + "].",
                            expected: def.RequiredWhen.ValuesThatRequire.ToArray(),
                            got: value));
                        continue;
                    }
                }

                // Absent optional values pass; every check below assumes a non-empty value.
                if (!hasValue) continue;

                var possibleValues = def.PossibleValues;
                // Macro values skip the allowed-values list.
                if (possibleValues != null && possibleValues.Count > 0 &&
                    !ContainsMacro(value!) &&
                    !possibleValues.Contains(value!))
                {
                    errors.Add(new ValidationError(
                        parameterName: def.Name,
                        code: "VALUE_NOT_ALLOWED",
                        message: "Value '" + value + "' is not allowed for '" + def.Name + "'. " +
                                 "Expected one of: " + string.Join(", ", def.PossibleValues!) + ".",
                        expected: def.PossibleValues!.ToArray(),
                        got: value));
                }

                // Range checks run only for Int and Double kinds, and only when the value parses
                // as an invariant-culture number; text that does not parse passes silently here.
                // Example: MinValue 1 and MaxValue 10 with value '12' give the range '[1, 10]'.
                // With only MinValue 0, the value '-3' gives '>= 0'.
                if ((def.MinValue.HasValue || def.MaxValue.HasValue) &&
                    IsNumericKind(def.Kind) &&
                    !ContainsMacro(value!) &&
                    double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double numeric))
                {
                    if ((def.MinValue.HasValue && numeric < def.MinValue.Value) ||
                        (def.MaxValue.HasValue && numeric > def.MaxValue.Value))
                    {
                        string range = def.MinValue.HasValue && def.MaxValue.HasValue
                            ? "[" + def.MinValue.Value.ToString(CultureInfo.InvariantCulture) + ", " +
                              def.MaxValue.Value.ToString(CultureInfo.InvariantCulture) + "]"
                            : def.MinValue.HasValue
                                ? ">= " + def.MinValue.Value.ToString(CultureInfo.InvariantCulture)
                                : "<= " + def.MaxValue!.Value.ToString(CultureInfo.InvariantCulture);
                        errors.Add(new ValidationError(
                            parameterName: def.Name,
                            code: "VALUE_OUT_OF_RANGE",
                            message: "Value '" + value + "' for '" + def.Name + "' is outside the allowed range " + range + ".",
                            expected: new[] { range },
                            got: value));
                    }
                }

                // Only the first non-whitespace character is tested, so an unfinished '{"a":'
                // passes this check, while '42' fails.
                if (def.Kind == ParameterKind.Json &&
                    !ContainsMacro(value!) &&
                    !LooksLikeJsonObjectOrArray(value!))
                {
                    // The message shows at most 64 characters of the value, while Got keeps the
                    // full text.
                    errors.Add(new ValidationError(
                        parameterName: def.Name,
                        code: "INVALID_JSON",
                        message: "Value for '" + def.Name + "' must be a JSON object or array (starting with '{' or '['), but got '" + Truncate(value!, 64) + "'.",
                        expected: new[] { "JSON object or array" },
                        got: value));
                }

                // Macro rules cover three cases: disallowed macro prefixes, unquoted macros
                // compared to text in expressions, and macro names MacroCatalog does not
                // recognise. Each finding adds its own error.
                if (ContainsMacro(value!))
                {
                    // For an expression parameter where both ExpressionRules checks report true,
                    // the disallowed-macro check below is skipped.
                    bool isExemptedComparison = def.IsExpression
                        && ExpressionRules.IsComparedAsData(value!)
                        && ExpressionRules.IsComparedAgainstEmptyLiteral(value!);

                    if (def.DisallowedMacros != null && def.DisallowedMacros.Count > 0 && !isExemptedComparison)
                    {
                        for (int k = 0; k < def.DisallowedMacros.Count; k++)
                        {
                            string prefix = def.DisallowedMacros[k];
                            // Each disallowed prefix found by MacroCatalog.ContainsAtTopLevel adds
                            // a separate error, so one value can report several prefixes.
                            if (MacroCatalog.ContainsAtTopLevel(value!, prefix))
                            {
                                errors.Add(new ValidationError(
                                    parameterName: def.Name,
                                    code: "MACRO_NOT_ALLOWED_HERE",
                                    message: "'" + prefix + "' cannot be used in '" + def.Name + "'. " +
                                             def.DisallowedMacrosReason,
                                    expected: null,
                                    got: prefix));
                            }
                        }
                    }

                    // Runs only for expression parameters that ExpressionRules.IsComparedAsData
                    // rejects. A non-null result names the macro the message asks to quote.
                    if (def.IsExpression && !ExpressionRules.IsComparedAsData(value!))
                    {
                        string? unquoted = ExpressionRules.FindUnquotedMacroComparedToLiteral(value!);
                        if (unquoted != null)
                        {
                            errors.Add(new ValidationError(
                                parameterName: def.Name,
                                code: "MACRO_NOT_QUOTED",
                                message: "'" + unquoted + "' is compared against a text value but is not quoted. " +
                                         "This expression cannot use the engine's data comparison (that one accepts only " +
                                         "a plain 'left <op> right'), so it runs as JavaScript and the macro value is " +
                                         "inserted as code — the condition then fails with an empty result. " +
                                         "Write '" + unquoted + "' in quotes, or put the value into a variable with a " +
                                         "preceding cube and compare that instead.",
                                expected: null,
                                got: unquoted));
                        }
                    }

                    // Each name returned yields its own UNKNOWN_MACRO error, whatever the outcome
                    // of the checks above.
                    IReadOnlyList<string> unknownMacros = MacroCatalog.FindUnknownMacros(value!);
                    for (int u = 0; u < unknownMacros.Count; u++)
                    {
                        errors.Add(new ValidationError(
                            parameterName: def.Name,
                            code: "UNKNOWN_MACRO",
                            message: "'{-" + unknownMacros[u] + "-}' in '" + def.Name + "' is not a ZenvalorPoster macro. " +
                                     "Macros are {-Namespace.Member-} (arguments, when a macro takes them, are " +
                                     "separated by '-|-', never with parentheses). Page content is available as " +
                                     "{-Page.Text-}, {-Page.Source-}, {-Page.Dom-}, {-Page.Url-}; project data as " +
                                     "{-Variable.NAME-}, {-List.NAME-}, {-Table.NAME-}, {-Profile.FIELD-}.",
                            expected: null,
                            got: unknownMacros[u]));
                    }
                }

                // Format checks skip macro values. The pattern is anchored at both ends before
                // use, so '\d+' must match the whole value, not just a substring. A pattern that
                // fails to compile gives a null cache entry and no check.
                if (!string.IsNullOrEmpty(def.Format) && !ContainsMacro(value!))
                {
                    Regex? anchored = _formatCache.GetOrAdd(def.Format!, TryCompileAnchored);
                    if (anchored != null && !anchored.IsMatch(value!))
                    {
                        errors.Add(new ValidationError(
                            parameterName: def.Name,
                            code: "INVALID_FORMAT",
                            message: "Value '" + value + "' for '" + def.Name + "' does not match the required format '" + def.Format + "'.",
                            expected: new[] { def.Format! },
                            got: value));
                    }
                }
            }

            // Results are checked only for being required; keys not declared as results are not
            // reported.
            if (results != null)
            {
                for (int i = 0; i < variant.Results.Count; i++)
                {
                    ResultDefinition def = variant.Results[i];
                    results.TryGetValue(def.Name, out string? value);

                    bool hasValue = !string.IsNullOrEmpty(value);

                    if (def.Required && !hasValue)
                    {
                        errors.Add(new ValidationError(
                            parameterName: def.Name,
                            code: "REQUIRED",
                            message: "Result '" + def.Name + "' is required.",
                            expected: null,
                            got: value));
                        continue;
                    }

                    if (def.RequiredWhen != null && !hasValue)
                    {
                        string? controlValue = null;
                        // The control value for a result's condition comes from parameters, not
                        // from results; with null parameters it stays null.
                        parameters?.TryGetValue(def.RequiredWhen.ParameterName, out controlValue);

                        if (def.RequiredWhen.IsSatisfiedBy(controlValue))
                        {
                            errors.Add(new ValidationError(
                                parameterName: def.Name,
                                code: "REQUIRED_WHEN",
                                message: "Result '" + def.Name + "' is required when '" +
                                         def.RequiredWhen.ParameterName + "' is one of [" +
                                         string.Join(", ", def.RequiredWhen.ValuesThatRequire) + "].",
                                expected: def.RequiredWhen.ValuesThatRequire.ToArray(),
                                got: value));
                        }
                    }
                }
            }

            if (errors.Count == 0)
                return ValidationResult.Success;
            return new ValidationResult(errors);
        }

        /// <summary>
        /// Detects macros only by the '{-' opener; no closing marker is required.
        /// </summary>
        internal static bool ContainsMacro(string value)
        {
            return !string.IsNullOrEmpty(value) && value.IndexOf("{-", StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// Only these two kinds get range checks.
        /// </summary>
        private static bool IsNumericKind(ParameterKind kind)
        {
            return kind == ParameterKind.Int || kind == ParameterKind.Double;
        }

        /// <summary>
        /// Skips leading spaces, tabs, CR and LF, then requires '{' or '['. An empty or
        /// all-whitespace value returns false.
        /// </summary>
        private static bool LooksLikeJsonObjectOrArray(string value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == ' ' || c == '\t' || c == '\r' || c == '\n') continue;
                return c == '{' || c == '[';
            }
            return false;
        }

        /// <summary>
        /// For example, a 100-character value with max 64 becomes its first 64 characters plus
        /// '...'. Values of 64 characters or fewer come back unchanged.
        /// </summary>
        private static string Truncate(string s, int max)
        {
            return s.Length <= max ? s : s.Substring(0, max) + "...";
        }

        /// <summary>
        /// Adds '^' and '$' only where they are missing: 'abc' becomes '^abc$', and '^abc$' stays
        /// as is. The regex is compiled and culture-invariant. A pattern that Regex rejects with
        /// ArgumentException returns null, which the caller caches and treats as having no format
        /// rule.
        /// </summary>
        private static Regex? TryCompileAnchored(string pattern)
        {
            try
            {
                string anchored = pattern.StartsWith("^", StringComparison.Ordinal) ? pattern : "^" + pattern;
                if (!anchored.EndsWith("$", StringComparison.Ordinal)) anchored += "$";
                return new Regex(anchored, RegexOptions.Compiled | RegexOptions.CultureInvariant);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
