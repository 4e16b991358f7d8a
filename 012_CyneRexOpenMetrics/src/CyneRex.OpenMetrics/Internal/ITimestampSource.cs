/*
 * Supplies the current point in time as a DateTimeOffset.
 */
using System;

internal interface ITimestampSource
{
    DateTimeOffset GetOffset();
}
