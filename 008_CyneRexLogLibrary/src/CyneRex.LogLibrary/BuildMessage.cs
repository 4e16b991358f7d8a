/*
 * Two build message severities, warning and error, with fixed numeric values.
 */
namespace CyneRex.LogLibrary
{
    public enum BuildMessageType
    {
        Warning = 0,
        Error = 1,
    }
}
