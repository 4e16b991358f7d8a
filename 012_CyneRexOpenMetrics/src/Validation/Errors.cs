// The result kinds and errors of ExceptionMapper.
internal enum ResultStatus
{
    General,
    Validation,
    BadRequest,
    Cancelled,
    FatalError,
}

internal enum ErrorCode
{
    General,
    Cancelled,
    FatalError,
}

internal sealed class ErrorItem
{
    public ErrorCode Code { get; set; }
    public string Message { get; set; } = null!;
    public object? Context { get; set; }
}

internal sealed class ApiError(ErrorCode errorCode, string message) : Exception(message)
{
    public ErrorCode ErrorCode { get; } = errorCode;
}
