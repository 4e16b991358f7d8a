using System.Collections.Generic;
using System.Linq;
using CyneRex.InterfacesLibrary.Enums.Parser;
using CyneRex.InterfacesLibrary.ZenvalorPoster;
using CyneRex.ServiceLocator;

namespace CyneRex.CommandCenter
{
	/// <summary>
	/// Program-wide services of ZenvalorPoster that the command center uses.
	/// </summary>
	public static class ZenvalorPoster
	{
		private static readonly NLog.Logger s_log = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Connects to the instance manager that the host registered in ZServiceLocator.
		/// </summary>
		/// <param name="serv">The connection, or null when there is no instance manager.</param>
		/// <param name="quiet">Don't log a missing instance manager.</param>
		/// <returns>true when a connection was opened (close it with <see cref="CloseConnectionWithInstanceManager"/>).</returns>
		public static bool ConnectToInstanceManagerService(out global::ZenvalorPoster.InstanceManagerConnection serv, bool quiet)
		{
			var service = ZServiceLocator.Resolve<IInstanceManagerService>();
			serv = service == null ? null : new global::ZenvalorPoster.InstanceManagerConnection(service);
			if (serv == null && !quiet)
				s_log.Warn("No instance manager service is registered");
			return serv != null;
		}

		public static void CloseConnectionWithInstanceManager(global::ZenvalorPoster.InstanceManagerConnection serv, bool connected)
		{
			if (connected && serv != null)
				serv.Service = null;
		}

		/// <summary>
		/// Parses a tab's page in this process (the MSHTML parser of the Windows program; here HtmlAgilityPack and AngleSharp over the tab's DOM text).
		/// </summary>
		public static class Parser
		{
			/// <returns>The value of <paramref name="attribute"/> of each node that <paramref name="xpath"/> selects, or its text when no attribute is named.</returns>
			public static IEnumerable<string> ParseByXpath(Tab tab, SourceType sourceType, string xpath, string attribute, bool onlyVisible, bool recursive)
			{
				var document = new HtmlAgilityPack.HtmlDocument();
				document.LoadHtml(tab.DomText);
				var nodes = document.DocumentNode.SelectNodes(xpath);
				if (nodes == null)
					return new List<string>();
				return nodes.Select(node => string.IsNullOrEmpty(attribute) ? node.InnerText : node.GetAttributeValue(attribute, string.Empty)).ToList();
			}

			/// <returns>The value of <paramref name="attribute"/> of each element that <paramref name="cssSelector"/> selects, or its text when no attribute is named.</returns>
			public static IEnumerable<string> ParseByCssSelector(Tab tab, SourceType sourceType, string cssSelector, string attribute, bool onlyVisible, bool recursive)
			{
				var document = new AngleSharp.Html.Parser.HtmlParser().ParseDocument(tab.DomText);
				return document.QuerySelectorAll(cssSelector).Select(element => string.IsNullOrEmpty(attribute) ? element.TextContent : element.GetAttribute(attribute) ?? string.Empty).ToList();
			}
		}
	}
}

namespace ZenvalorPoster
{
	/// <summary>
	/// An open connection to the instance manager.
	/// </summary>
	public sealed class InstanceManagerConnection
	{
		public InstanceManagerConnection(IInstanceManagerService service)
		{
			Service = service;
		}

		public IInstanceManagerService Service { get; internal set; }
	}
}
