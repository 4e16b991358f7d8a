/*
 * Records named key-value pairs for logging. With a closure holder from ExceptionTracker, the
 * pairs merge into it; otherwise each pair opens a logger scope, the scopes are combined into one
 * disposable, and a warning is logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

internal static class LoggerScopeExtensions
{
    public static IDisposable BeginScopes(this ILogger logger, (string Name, object Value)[] kv)
    {
        // Aggregate without a seed throws InvalidOperationException on an empty array; for pairs
        // a, b, c the result is Create(Create(a, b), c).
        return kv.Select(x => logger.BeginScope(x.Name, x.Value)).Aggregate((a, b) => CompositeDisposable.Create(a, b));
    }

    public static IDisposable BeginDefaultScope( this ILogger logger)
    {
        var marker = new ExceptionScopeMarker();
        ExceptionTracker.Track(marker);
        return logger.BeginScope(marker);
    }
    
    public static IDisposable BeginNamedScope(this ILogger logger, string key, object value) => 
        logger.AddScopes(new(string Name, object Value)[] {(key, value)});
    public static IDisposable AddScopes(this ILogger logger, (string Name, object Value)[] kv)
    {
        if(ExceptionTracker.GetClosureHolder() == null)
            return BeginClosureFallbackObsolete(logger, kv);
        
        foreach (var (key, val) in kv)
        {
            ExceptionTracker.GetClosureHolder().AddOrUpdate(key, val, (_, existing) =>
            {
                // A value equal by reference or by ToString text is kept once. A differing value
                // turns the entry into a list: "a" then "b" gives [a, b], and a later "c" is
                // appended.
                if (existing == val || existing?.ToString() == val?.ToString())
                    return existing;
                else if (existing is List<object> list)
                {
                    list.Add(val);
                    return existing;
                }
                return new List<object> { existing, val };
            });
        }

        return ExceptionTracker.ClosureCleanup.Instance;
    }

    private static IDisposable BeginClosureFallbackObsolete(ILogger logger, (string Name, object Value)[] kv)
    {
        var cleanUp = logger.BeginScopes(kv);
        logger.LogWarning("Falling back to legacy log closure mechanics. These closures will not probably not be captured by Sentry!");
        return cleanUp;
    }
}
