namespace CyneRex.InterfacesLibrary.ProjectModel
{
    /// <summary>
    /// Style of a table cell, row or column. Only Excel-like tables take styles; the text tables of the file
    /// manager refuse them, and no part here reads a style's members, so it carries none yet.
    /// </summary>
    public class ZenvalorTableStyle
    {
    }
}
