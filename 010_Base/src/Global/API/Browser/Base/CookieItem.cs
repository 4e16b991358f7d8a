using System;
using CyneRex.InterfacesLibrary.ProjectModel;

namespace Global.Browser
{
    /// <summary>
    /// A cookie of <see cref="CookieContainerBase"/>.
    /// ToString() gives its line of a Netscape (Mozilla) cookies.txt file, as <see cref="CookieContainerBase.Parse"/> reads it:
    /// host, isDomain, path, secure, expiry (Unix seconds, 0 when none), name, value, httpOnly, isSession, sameSite, priority
    /// </summary>
    public class CookieItem : ICookieItem
    {
        public CookieItem(string host, string path, string name, string value, DateTime expiry,
            bool isDomain, bool isSecure, bool isHttpOnly, bool isSession, string sameSite, string priority)
        {
            Host = host;
            NormalizedHost = (host != null && host.StartsWith(".") ? host.Substring(1) : host)?.ToLowerInvariant();
            Path = path;
            Name = name;
            Value = value;
            Expiry = expiry;
            IsDomain = isDomain;
            IsSecure = isSecure;
            IsHttpOnly = isHttpOnly;
            IsSession = isSession;
            SameSite = sameSite;
            Priority = priority;
        }

        public string Host { get; }
        public string NormalizedHost { get; }
        public string Path { get; }
        public string Name { get; }
        public string Value { get; }
        public DateTime Expiry { get; }
        public bool IsDomain { get; }
        public bool IsSecure { get; }
        public bool IsHttpOnly { get; }
        public bool IsSession { get; }
        public string SameSite { get; }
        public string Priority { get; }

        public override string ToString()
        {
            var expiry = Expiry == DateTime.MinValue ? 0 : (long)(Expiry.ToUniversalTime() - TimeUtils.UnixEpoch).TotalSeconds;
            return string.Join("\t", Host, Flag(IsDomain), Path, Flag(IsSecure), expiry, Name, Value,
                Flag(IsHttpOnly), Flag(IsSession), SameSite, Priority);
        }

        private static string Flag(bool value) => value ? "TRUE" : "FALSE";
    }
}
