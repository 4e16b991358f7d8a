// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.Network
{
    public enum ConnectionTypeV4
    {
        Direct,
        CurrentProxy,
        CustomProxy,
        CustomString,
    }
}
