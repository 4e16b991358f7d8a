/*
 * Exception carrying the list of validation errors, with a message that joins each error's Message
 * with semicolons.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyneRex.TemplateManipulator.Schema.Validation;

/// <summary>
/// Thrown when validation should block build/install.
/// </summary>
public sealed class ParameterValidationException : Exception
{
    public IReadOnlyList<ValidationError> Errors { get; }

    public ParameterValidationException(IReadOnlyList<ValidationError> errors)
        : base(BuildMessage(errors))
    {
        // A null list is stored as an empty array so Errors is never null; BuildMessage already
        // handles null on its own.
        Errors = errors ?? Array.Empty<ValidationError>();
    }

    private static string BuildMessage(IReadOnlyList<ValidationError> errors)
    {
        if (errors == null || errors.Count == 0) return "Parameter validation failed.";

        return "Parameter validation failed: "
            + string.Join("; ", errors.Select(e => e.Message));
    }
}
