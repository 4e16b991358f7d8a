// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.V4.Enums.WebBrowser.Extensions
{
    public enum ActionWebBrowserExtensionsParametersTypeV4
    {
        ParameterIndexType,
        ParameterIndexValue,
        PathFile,
        DelayAfter,
        DataGet,
    }

    public enum ExtensionGetFormatType
    {
        None,
        Name,
        Id,
        NameAndId,
    }

    public enum ExtensionParsingType
    {
        Name,
        Id,
    }

    public enum WebBrowserExtensionsActionTypeV4
    {
        [EnumMember(Value = "WB_EXTENSIONS_NONE")] Extensions,
        Activate,
        Install,
        Uninstall,
        GetListExtensions,
    }
}
