/*
 * Turns an exception into a result status plus error items, testing known types in a fixed order
 * and falling back to FatalError. ArgumentException and its subclasses map to General. Validation
 * and JSON Patch errors map to Validation. ApiError maps to BadRequest with its own code, and
 * cancellations map to Cancelled.
 */
using FluentValidation;
using Microsoft.AspNetCore.JsonPatch.Exceptions;

internal static class ExceptionMapper
{
    public static (ResultStatus, ErrorItem[]) MapException(Exception exception)
    {
        if (exception is ArgumentException argumentException)
        {
            return (ResultStatus.General, [new ErrorItem { Code = ErrorCode.General, Message = argumentException.Message }]);
        }

        if (exception is ValidationException validationException)
        {
            // The first item carries the exception's overall message, followed by one item per
            // validation failure with its error code, property name and severity in Context; for
            // example, two failures yield three items.
            return (ResultStatus.Validation, [
                new ErrorItem { Code = ErrorCode.General, Message = validationException.Message },
                ..validationException.Errors.Select(validationError => new ErrorItem
                {
                    Code = ErrorCode.General,
                    Message = validationError.ErrorMessage,
                    Context = new { errorCode = validationError.ErrorCode, propertyName = validationError.PropertyName, severity = validationError.Severity }
                })
            ]);
        }

        if (exception is ApiError apiError)
        {
            return (ResultStatus.BadRequest, [new ErrorItem { Code = apiError.ErrorCode, Message = apiError.Message }]);
        }

        if (exception is JsonPatchException jsonPatchException)
        {
            return (ResultStatus.Validation, [new ErrorItem { Code = ErrorCode.General, Message = jsonPatchException.Message }]);
        }

        // TaskCanceledException derives from OperationCanceledException, so the next check would
        // also catch it; both produce the same result.
        if (exception is TaskCanceledException taskCanceledException)
        {
            return (ResultStatus.Cancelled, [new ErrorItem { Code = ErrorCode.Cancelled, Message = taskCanceledException.Message }]);
        }

        if (exception is OperationCanceledException operationCanceledException)
        {
            return (ResultStatus.Cancelled, [new ErrorItem { Code = ErrorCode.Cancelled, Message = operationCanceledException.Message }]);
        }

        return (ResultStatus.FatalError, [new ErrorItem { Code = ErrorCode.FatalError, Message = exception.Message }]);
    }
}
