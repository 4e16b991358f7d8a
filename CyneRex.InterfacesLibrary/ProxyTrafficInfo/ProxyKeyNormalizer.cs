namespace CyneRex.InterfacesLibrary.ProxyTrafficInfo
{
    /// <summary>
    /// Turns a proxy string into the key under which its traffic is counted
    /// </summary>
    public static class ProxyKeyNormalizer
    {
        /// <summary>
        /// "http://user:pass@Host:8080/" and "host:8080" give the same key "host:8080"; null or blank gives null (all proxies)
        /// </summary>
        public static string NormalizeKey(string proxy)
        {
            if (string.IsNullOrWhiteSpace(proxy))
                return null;
            var key = proxy.Trim().ToLowerInvariant();
            var scheme = key.IndexOf("://", System.StringComparison.Ordinal);
            if (scheme >= 0)
                key = key.Substring(scheme + 3);
            var credentials = key.LastIndexOf('@');
            if (credentials >= 0)
                key = key.Substring(credentials + 1);
            return key.TrimEnd('/');
        }
    }
}
