namespace CyneRex.InterfacesLibrary.Enums.Integration
{
    /// <summary>
    /// How an integrated browser profile gets its proxy
    /// </summary>
    public enum IntegrationProxyUsageKind
    {
        /// <summary>The proxy stored in the profile</summary>
        Profile,
        /// <summary>The proxy given in ProxyOverride</summary>
        Override,
        /// <summary>No proxy</summary>
        None
    }
}
