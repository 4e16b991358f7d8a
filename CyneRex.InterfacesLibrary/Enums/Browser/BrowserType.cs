namespace CyneRex.InterfacesLibrary.Enums.Browser
{
    /// <summary>
    /// The engine behind a browser instance
    /// </summary>
    public enum BrowserType
    {
        WithoutBrowser,
        Chromium,
        CefSharp,
        Gecko,
        AndroidEmulator,
        Undetected_Chromedriver,
        Integrated,
        ConnectTo,
        Chrome
    }
}
