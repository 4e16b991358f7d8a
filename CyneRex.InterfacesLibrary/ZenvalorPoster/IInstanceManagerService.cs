namespace CyneRex.InterfacesLibrary.ZenvalorPoster
{
    /// <summary>
    /// The instance manager's service: it starts the browser instances and counts the traffic of their proxies
    /// </summary>
    public interface IInstanceManagerService
    {
        /// <summary>
        /// The accumulated traffic per proxy as a JSON list of {Proxy, TrafficIn, TrafficOut}; all proxies when proxyName is null
        /// </summary>
        string GetAccumulatedTrafficJson(string proxyName);
    }
}
