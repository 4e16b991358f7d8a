using System;
using System.Collections.Generic;
using System.Linq;
using CyneRex.InterfacesLibrary.ZenvalorPoster;

namespace CyneRex.CommandCenter.ProxyTraffic
{
	public class ProxyTrafficEntry
	{
		public string Proxy { get; set; }

		public long TrafficIn { get; set; }

		public long TrafficOut { get; set; }

		public long TrafficTotal => TrafficIn + TrafficOut;
	}

	/// <summary>
	/// Read-only snapshot of per-proxy accumulated traffic counters from the instance manager.
	/// </summary>
	public class ProxyTrafficInfo
	{
	    private static readonly NLog.Logger s_log = NLog.LogManager.GetCurrentClassLogger();

		public ProxyTrafficInfo()
		{
		}

		/// <summary>
		/// Every failure gives an empty list: no service, empty or null JSON, or an exception,
		/// which is logged only at Trace. Callers cannot tell an error apart from having no data.
		/// </summary>
		private IReadOnlyList<ProxyTrafficEntry> FetchAll(string proxyName = null)
		{
			bool connected = ZenvalorPoster.ConnectToInstanceManagerService(out var serv, true);
			if (serv == null)
			{
				return Array.Empty<ProxyTrafficEntry>();
			}
			try
			{
				string accumulatedTrafficJson = serv.Service.GetAccumulatedTrafficJson(proxyName);
				if (string.IsNullOrEmpty(accumulatedTrafficJson))
				{
					return Array.Empty<ProxyTrafficEntry>();
				}
				List<ProxyTrafficEntry> list = Global.CyneRex.Json.JsonConvert.DeserializeObject<List<ProxyTrafficEntry>>(accumulatedTrafficJson);
				return list ?? ((IReadOnlyList<ProxyTrafficEntry>)Array.Empty<ProxyTrafficEntry>());
			}
			catch (Exception ex)
			{
				s_log.Trace(ex, "ProxyTrafficInfo.FetchAll failed");
				return Array.Empty<ProxyTrafficEntry>();
			}
			finally
			{
				// This runs only once serv is non-null, because the earlier return exits before
				// the try.
				ZenvalorPoster.CloseConnectionWithInstanceManager(serv, connected);
			}
		}

		/// <summary>
		/// Returns a snapshot of accumulated traffic per proxy.
		/// </summary>
		public IReadOnlyList<ProxyTrafficEntry> GetAll()
		{
			return FetchAll();
		}

		/// <summary>
		/// Returns traffic for the specified proxy. If there is no data for the proxy,
		/// returns an instance with Proxy set and both counters equal to zero.
		/// </summary>
		public ProxyTrafficEntry GetByProxyName(string proxyName)
		{
			// The fallback entry carries the normalized key, not the caller's original string.
			string key = global::CyneRex.InterfacesLibrary.ProxyTrafficInfo.ProxyKeyNormalizer.NormalizeKey(proxyName);
			ProxyTrafficEntry proxyTrafficEntry = FetchAll(key).FirstOrDefault();
			if (proxyTrafficEntry == null)
			{
				proxyTrafficEntry = new ProxyTrafficEntry();
				proxyTrafficEntry.Proxy = key;
			}
			return proxyTrafficEntry;
		}
	}
}
