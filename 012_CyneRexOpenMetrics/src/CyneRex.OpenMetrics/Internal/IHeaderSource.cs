/*
 * Supplies a set of header name/value string pairs as a read-only dictionary.
 */
using System.Collections.Generic;

internal interface IHeaderSource
{
    IReadOnlyDictionary<string, string> Get();
}
