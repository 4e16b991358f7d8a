/*
 * Wraps an options monitor so consumers see a projected value. Every read and every change
 * notification passes the source options through the converter, which runs again each time and
 * caches nothing. Disposing the result of OnChange unsubscribes from the source monitor.
 */
using Microsoft.Extensions.Options;

internal static class OptionsMonitorExtensions
{
    public static IOptionsMonitor<TInner> SelectMonitor<T, TInner>(this IOptionsMonitor<T> sourceOptions, Func<T, TInner> converter)
    {
        return new MappedOptionsMonitor<T, TInner>(sourceOptions, converter);
    }

    private sealed class MappedOptionsMonitor<T, TInner>(IOptionsMonitor<T> sourceOptions, Func<T, TInner> converter) : IOptionsMonitor<TInner>
    {
        private readonly IOptionsMonitor<T> _sourceOptions = sourceOptions;
        private readonly Func<T, TInner> _converter = converter;

        public TInner CurrentValue => _converter(_sourceOptions.CurrentValue);
        public TInner Get(string? name)
        {
            return _converter(_sourceOptions.Get(name));
        }

        public IDisposable OnChange(Action<TInner, string?> listener) =>
            _sourceOptions.OnChange((value, name) => listener(_converter(value), name));
    }
}
