/*
 * Wraps the collected errors; an empty list means valid, and a null list is treated as empty.
 */
using System.Collections.Generic;

namespace CyneRex.TemplateManipulator.Schema.Validation
{
    public sealed class ValidationResult
    {
        public IReadOnlyList<ValidationError> Errors { get; }
        public bool IsValid => Errors.Count == 0;

        public ValidationResult(IReadOnlyList<ValidationError>? errors)
        {
            Errors = errors ?? System.Array.Empty<ValidationError>();
        }

        /// <summary>
        /// One shared instance with no errors, returned by the validators whenever nothing failed.
        /// </summary>
        public static ValidationResult Success { get; } = new ValidationResult(System.Array.Empty<ValidationError>());
    }
}
