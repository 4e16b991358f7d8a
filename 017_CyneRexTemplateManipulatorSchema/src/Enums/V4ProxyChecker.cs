// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.V4.Enums.ProxyChecker
{
    public enum ActionProxyCheckerParametersTypeV4
    {
        Type,
        Mode,
        Pop,
    }

    public enum ProxyCheckerActionTypeV4
    {
        [EnumMember(Value = "GetProxy")] Get,
    }

    public enum ProxyTypeV4
    {
        Current,
        New,
    }
}
