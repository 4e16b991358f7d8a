/*
 * An immutable record of one failed check: the parameter or path it concerns, a code, a readable
 * message, the expected values and the value received.
 */
using System;
using System.Collections.Generic;

namespace CyneRex.TemplateManipulator.Schema.Validation
{
    public sealed class ValidationError
    {
        public string ParameterName { get; }
        public string Code { get; }
        public string Message { get; }
        public IReadOnlyList<string> Expected { get; }
        public string? Got { get; }

        public ValidationError(
            string parameterName,
            string code,
            string message,
            IReadOnlyList<string>? expected = null,
            string? got = null)
        {
            // Name and code must be non-empty. A null message becomes empty and a null expected
            // list becomes an empty array, while Got may stay null for missing values.
            if (string.IsNullOrEmpty(parameterName))
                throw new ArgumentException("Parameter name must not be empty.", nameof(parameterName));

            if (string.IsNullOrEmpty(code))
                throw new ArgumentException("Code must not be empty.", nameof(code));

            ParameterName = parameterName;
            Code = code;
            Message = message ?? string.Empty;
            Expected = expected ?? Array.Empty<string>();
            Got = got;
        }
    }
}
