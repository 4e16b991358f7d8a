using System.Collections.Generic;
using CyneRex.InterfacesLibrary.ProjectModel;

namespace Global.Browser
{
    /// <summary>
    /// Order of the cookies that a container returns: longer paths first (RFC 6265, 5.4), then by name
    /// </summary>
    public class CookieItemComparer : IComparer<ICookieItem>
    {
        public static readonly CookieItemComparer Instance = new CookieItemComparer();

        public int Compare(ICookieItem x, ICookieItem y)
        {
            var byPath = (y.Path?.Length ?? 0).CompareTo(x.Path?.Length ?? 0);
            return byPath != 0 ? byPath : string.CompareOrdinal(x.Name, y.Name);
        }
    }
}
