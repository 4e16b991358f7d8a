using System;
using CyneRex.InterfacesLibrary.Enums.Browser;
using CyneRex.InterfacesLibrary.Enums.Integration;

namespace Global.Args
{
    /// <summary>
    /// A request to the instance manager to start a browser instance
    /// </summary>
    public class InstanceStartParamsEventArgs : EventArgs
    {
        public BrowserType Type { get; set; }

        public bool UseProfile { get; set; }
    }

    /// <summary>
    /// Start of a built-in browser with its command-line arguments
    /// </summary>
    public class InstanceStartParamsWithArgsEventArgs : InstanceStartParamsEventArgs
    {
        public string CmdArguments { get; set; }

        public string SpecialArguments { get; set; }

        public bool UsePrevBrowserArguments { get; set; }

        public bool ConvertProfileFolder { get; set; }
    }

    /// <summary>
    /// Start of a browser profile of an integrated anti-detect browser
    /// </summary>
    public class InstanceStartParamsWithIntegrationEventArgs : InstanceStartParamsEventArgs
    {
        public string ProfileId { get; set; }

        public string WorkspaceId { get; set; }

        public IntegrationProxyOptions ProxyOptions { get; set; }
    }

    /// <summary>
    /// Connection to a running browser by its DevTools address
    /// </summary>
    public class InstanceStartParamsWithConnectionStringEventArgs : InstanceStartParamsEventArgs
    {
        public string WsConnectionString { get; set; }
    }

    public class IntegrationProxyOptions
    {
        public string ProxyOverride { get; set; }

        public IntegrationProxyUsageKind ProxyUsageKind { get; set; }
    }
}
