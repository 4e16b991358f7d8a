namespace CyneRex.InterfacesLibrary.Enums.Parser
{
    /// <summary>
    /// Where a page is parsed: by the MSHTML parser in this process, or in the browser instance's own DOM
    /// </summary>
    public enum SourceType
    {
        Mshtml,
        Dom
    }
}
