/*
 * Session contract exposing a user id, a long timestamp and replaceable read-only properties.
 */
using System.Collections.Generic;

internal interface IMetricsSession
{
    string GetUserId();

    long GetTimestamp();

    IReadOnlyDictionary<string, object> GetProperties();

    void SetProperties(IReadOnlyDictionary<string, object> properties);
}
