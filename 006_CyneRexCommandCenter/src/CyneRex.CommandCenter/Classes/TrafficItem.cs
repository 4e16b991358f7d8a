using System.Collections.Generic;
using System.Linq;
using Global.CyneRex.Json;

namespace CyneRex.CommandCenter.Classes
{
	/// <summary>
	/// Filters of a traffic request: the entries whose URL, headers or body contain one of these strings.
	/// </summary>
	public class GetTrafficSettings
	{
		public List<string> UrlFilters { get; set; }

		public List<string> HeaderFilters { get; set; }

		public List<string> BodyFilters { get; set; }
	}

	/// <summary>
	/// One request and its response as the instance sends it: a JSON object of strings (Key, Method, Url, StatusCode, headers, bodies).
	/// </summary>
	internal class InnerTrafficItem
	{
		internal readonly Dictionary<string, string> Fields;

		public InnerTrafficItem(string json)
		{
			Fields = JsonConvert.DeserializeObject<Dictionary<string, string>>(json) ?? new Dictionary<string, string>();
		}

		/// <summary>
		/// An update of <paramref name="previous"/>: the fields that the update lacks keep their previous values.
		/// </summary>
		public InnerTrafficItem(string json, InnerTrafficItem previous) : this(json)
		{
			foreach (var field in previous.Fields)
			{
				if (!Fields.ContainsKey(field.Key))
					Fields[field.Key] = field.Value;
			}
		}

		public string Key => Get("Key");

		public string Get(string name) => Fields.TryGetValue(name, out var value) ? value : string.Empty;

		public override bool Equals(object obj)
		{
			return obj is InnerTrafficItem other
				&& Fields.Count == other.Fields.Count
				&& Fields.All(field => other.Fields.TryGetValue(field.Key, out var value) && value == field.Value);
		}

		public override int GetHashCode() => Key.GetHashCode();
	}

	/// <summary>
	/// A request that the tab made, with its response.
	/// </summary>
	public class TrafficItem
	{
		private InnerTrafficItem _item;

		private readonly Tab _tab;

		internal TrafficItem(InnerTrafficItem item, Tab tab)
		{
			_item = item;
			_tab = tab;
		}

		public string Method => _item.Get("Method");

		public string Url => _item.Get("Url");

		public string StatusCode => _item.Get("StatusCode");

		public string RequestHeaders => _item.Get("RequestHeaders");

		public string RequestBody => _item.Get("RequestBody");

		public string ResponseHeaders => _item.Get("ResponseHeaders");

		public string ResponseBody => _item.Get("ResponseBody");

		/// <summary>
		/// Fetches the entry again (a response may still be arriving); true when something changed.
		/// </summary>
		public bool Update()
		{
			_item = _tab.GetUpdatedTraficItem(_item, out bool newDataArrived, out _);
			return newDataArrived;
		}
	}
}
