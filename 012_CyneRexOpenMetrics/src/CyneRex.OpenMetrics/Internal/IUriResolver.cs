/*
 * Resolves a ResolveRequest to a Uri through a single lookup method.
 */
using System;

internal interface IUriResolver
{
    Uri Get(ResolveRequest request);
}
