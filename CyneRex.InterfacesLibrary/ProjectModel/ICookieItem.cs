using System;

namespace CyneRex.InterfacesLibrary.ProjectModel
{
    /// <summary>
    /// A cookie of a cookie container; its ToString() is one line of a Netscape (Mozilla) cookies.txt file
    /// </summary>
    public interface ICookieItem
    {
        /// <summary>Host as given, with a leading dot for a domain cookie</summary>
        string Host { get; }
        /// <summary>Host without its leading dot, in lower case</summary>
        string NormalizedHost { get; }
        string Path { get; }
        string Name { get; }
        string Value { get; }
        DateTime Expiry { get; }
        bool IsSession { get; }
        /// <summary>Sent to the subdomains of the host too</summary>
        bool IsDomain { get; }
        bool IsSecure { get; }
    }
}
