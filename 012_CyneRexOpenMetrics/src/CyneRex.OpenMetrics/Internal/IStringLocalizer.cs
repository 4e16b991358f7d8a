/// <summary>
/// Maps a text string to its localized string through one method.
/// </summary>
internal interface IStringLocalizer
{
    string Localize(string text);
}
