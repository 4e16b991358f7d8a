namespace CyneRex.InterfacesLibrary.Enums.Log
{
    /// <summary>
    /// Colour of a line in the log window; Empty keeps the window's colour for the line's kind
    /// </summary>
    public enum LogColor
    {
        Empty
    }
}
