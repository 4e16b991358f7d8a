/// <summary>
/// Follows InnerException links down to the deepest exception and returns it, or returns the
/// exception itself when nothing is nested.
/// </summary>
internal static class ExceptionExtensions
{
    public static Exception GetInnermostException(this Exception exception)
    {
        var bottomException = exception;
        while (bottomException.InnerException != null)
            bottomException = bottomException.InnerException;
        return bottomException;
    }
}
