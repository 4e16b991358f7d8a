/*
 * Yields a single pair of strings as a value tuple on each call.
 */
using System;

internal interface IPairSource
{
    ValueTuple<string, string> Get();
}
