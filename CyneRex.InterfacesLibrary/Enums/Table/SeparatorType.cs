namespace CyneRex.InterfacesLibrary.Enums.Table
{
    /// <summary>
    /// How a list or table separator splits text: as a plain string, as a regular expression whose matches are
    /// the items, or by any one of its characters.
    /// </summary>
    /// <remarks>
    /// The file manager names these kinds twice (ByString/ByRegex/ByChar in the manager, String/RegEx/Character
    /// in the table file); the second names are aliases of the first, so both stand for the same values.
    /// </remarks>
    public enum SeparatorType
    {
        ByString = 0,
        ByRegex = 1,
        ByChar = 2,
        String = ByString,
        RegEx = ByRegex,
        Character = ByChar
    }
}
