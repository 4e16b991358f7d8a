using System;
using System.Collections.Generic;

/// <summary>
/// Helpers for arrays and lists.
/// </summary>
static class CollectionHelpers
{
    /// <summary>
    /// Safe method for getting the first element from an array.
    /// </summary>
    /// <typeparam name="T">Generic type parameter.</typeparam>
    /// <param name="source">Source array.</param>
    /// <returns>The first element if exists otherwise default(T).</returns>
    internal static T FirstOrDefaultSafe<T>(T[] source)
    {
        if (source == null) throw new ArgumentNullException();
        return source.Length > 0 ? source[0] : default(T);
    }

    /// <summary>
    /// Method for checking whether any elements exist.
    /// </summary>
    /// <typeparam name="T">Generic type parameter.</typeparam>
    /// <param name="source">Source list.</param>
    /// <returns>True if exists otherwise False.</returns>
    internal static bool HasItems<T>(List<T> source)
    {
        if (source == null) throw new ArgumentNullException();
        return source.Count > 0;
    }
}
