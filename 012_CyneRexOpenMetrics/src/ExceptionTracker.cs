using System.Collections.Concurrent;

// Disposes two disposables, the later one first (logger scopes close in reverse order).
internal sealed class CompositeDisposable(IDisposable first, IDisposable second) : IDisposable
{
    public static IDisposable Create(IDisposable first, IDisposable second)
    {
        return new CompositeDisposable(first, second);
    }

    public void Dispose()
    {
        second.Dispose();
        first.Dispose();
    }
}

// The state of a default logger scope: the closure of values that named scopes add while it is current.
// Loggers take a scope state of key-value pairs as structured values.
internal sealed class ExceptionScopeMarker : ConcurrentDictionary<string, object>
{
    public override string ToString()
    {
        return string.Join(", ", this.Select(pair => $"{pair.Key}: {(pair.Value is List<object> list ? string.Join(" | ", list) : pair.Value)}"));
    }
}

// Tracks the default scope of the current async flow.
internal static class ExceptionTracker
{
    private static readonly AsyncLocal<ExceptionScopeMarker?> Current = new();

    public static void Track(ExceptionScopeMarker marker)
    {
        Current.Value = marker;
    }

    public static ConcurrentDictionary<string, object>? GetClosureHolder()
    {
        return Current.Value;
    }

    // Returned for values added to a closure: they stay in it.
    public sealed class ClosureCleanup : IDisposable
    {
        public static readonly ClosureCleanup Instance = new();

        public void Dispose()
        {
        }
    }
}
