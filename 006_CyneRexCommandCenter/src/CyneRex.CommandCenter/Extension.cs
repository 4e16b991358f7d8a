using System.Drawing;
using System.Globalization;

namespace CyneRex.CommandCenter
{
	/// <summary>
	/// A browser extension installed in an instance, as the instance describes it in JSON.
	/// </summary>
	public class Extension : IExtension
	{
		private Instance _instance;

		public string Id { get; set; }

		public string Name { get; set; }

		internal void Init(Instance instance)
		{
			_instance = instance;
		}

		/// <summary>
		/// Opens the extension's page and returns the tab that shows it.
		/// </summary>
		public Tab Activate()
		{
			if (_instance == null || _instance.IsVoid)
				return Tab.GetNull();
			string mes = CommandTransfer.CreateMessage(_instance.Address, "Instance_ActivateExtension", "id", Id);
			string response = _instance.Transfer.SendMessageWait(mes, out bool IsMessageOK);
			var tab = _instance.ZPConverter.ConvertToTab(response, _instance.Address, _instance.Transfer, IsMessageOK, out bool errorDetected);
			_instance.SetErrorDetected(errorDetected);
			return tab;
		}

		public string GetSettingsPageUrl() => string.Format(CultureInfo.InvariantCulture, "chrome://extensions/?options={0}", Id);

		public string GetDetailsPageUrl() => string.Format(CultureInfo.InvariantCulture, "chrome://extensions/?id={0}", Id);
	}

	/// <summary>
	/// Scroll position and scrollable size of a tab's page.
	/// </summary>
	public interface IScrollData
	{
		int ScrollX { get; }

		int ScrollY { get; }

		int ScrollWidth { get; }

		int ScrollHeight { get; }
	}

	public class ScrollData : IScrollData
	{
		public int ScrollX { get; set; }

		public int ScrollY { get; set; }

		public int ScrollWidth { get; set; }

		public int ScrollHeight { get; set; }
	}

	/// <summary>
	/// Answer of Tab_FindInterestingVisibleElements: the elements with their rectangles and tags.
	/// </summary>
	internal class HtmlElementCollectionExt
	{
		public string SerializedHtmlCollection { get; set; }

		public Rectangle[] HtmlElementRects { get; set; }

		public string[] HtmlElementTags { get; set; }
	}
}
