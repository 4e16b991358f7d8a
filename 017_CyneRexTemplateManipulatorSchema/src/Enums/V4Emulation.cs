// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.V4.Enums.Emulation
{
    public enum ActionEmulationParametersTypeV4
    {
        MouseClickTopLeftCornerArgumentMinX,
        MouseClickTopLeftCornerArgumentMaxX,
        MouseClickBottomRightCornerArgumentMinY,
        MouseClickBottomRightCornerArgumentMaxY,
        MouseButtonClickArgument,
        MouseClickDistributionArgument,
        KeyboardTyping,
        KeyboardDelayBetweenKeystrokes,
        EmulateMouseClickImageClickTabSelectorArgument,
        EmulateMouseClickImageClickSingleTabSelectorArgument,
        EmulateMouseClickImageClickImageArgument,
        MouseClickImageClickConfidenceIntervalArgument,
        MouseClickImageClickTargetVectorArgument,
        PageviewSimulationType,
        PageviewSimulationMinTime,
        PageviewSimulationMaxTime,
    }

    public enum ClickDistributionTypeV4
    {

    }

    public enum EmulationActionTypeV4
    {
        [EnumMember(Value = "MouseClick")] Mouse,
        [EnumMember(Value = "KeyBoard")] Keyboard,
        ImageClick,
        [EnumMember(Value = "PageviewSimulation")] Pageview,
    }

    public enum MouseButtonClickTypeV4
    {

    }

    public enum PageviewSimulationType
    {
        Custom,
    }
}
