// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.Logic
{
    public enum ActionLogicParametersTypeV4
    {
        Expression,
        Name,
        DefaultFail,
        PauseType,
        Period,
        MinDelay,
        MaxDelay,
        AlertText,
        AlertShow,
        AlertOnlyInLog,
        AlertAutoClose,
        AlertCloseTimeout,
        Lavel,
        Color,
    }

    public enum AlertLevelV4
    {
        Info,
        Warning,
        Error,
    }

    public enum LogicActionTypeV4
    {
        If,
        Switch,
        Pause,
        Alert,
    }

    public enum PauseTypeV4
    {
        Constant,
        Random,
    }
}
