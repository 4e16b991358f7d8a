using CyneRex.InterfacesLibrary.Enums.Browser;

namespace CyneRex.CommandCenter.Classes
{
	/// <summary>
	/// Launch settings of the browsers that come with the program (Chromium, CefSharp, Gecko, the Android emulator, undetected chromedriver).
	/// </summary>
	public sealed class BuiltInBrowserLaunchSettings : BrowserLaunchSettings
	{
		public BuiltInBrowserLaunchSettings(BrowserType browserType) : base(browserType)
		{
		}

		/// <summary>
		/// Profile (cache) folder; empty for a fresh profile.
		/// </summary>
		public string CachePath { get; set; }

		/// <summary>
		/// Command-line arguments of the browser; empty keeps those of the previous start when CachePath is set.
		/// </summary>
		public string BrowserArgs { get; set; }

		public bool UseProfile { get; set; } = true;

		/// <summary>
		/// Convert a profile folder of another browser version.
		/// </summary>
		public bool ConvertProfileFolder { get; set; }
	}
}
