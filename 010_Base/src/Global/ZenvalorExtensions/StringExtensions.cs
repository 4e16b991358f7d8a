using System;

namespace Global.ZenvalorExtensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Whether this host is <paramref name="domain"/> or one of its subdomains
        /// </summary>
        public static bool CheckSubDomain(this string host, string domain)
        {
            if (string.IsNullOrEmpty(host) || string.IsNullOrEmpty(domain)) return false;
            return host.Equals(domain, StringComparison.OrdinalIgnoreCase)
                || host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase);
        }
    }
}
