// Enum library of the action catalog: the members of the CalabashManipulation category.

namespace CyneRex.TemplateManipulator.Droid.Enums.CalabashManipulation
{
    public enum ActionCalabashManipulationParametersTypeDroid
    {
        Attribute,
        Value,
        EventName,
        SourceType,
        Regex,
        CaptchaModule,
        Wait,
        WaitBeforeFrom,
        WaitBeforeTo,
    }

    public enum CalabashManipulationActionTypeDroid
    {
        GetAttribute,
        SetValue,
        RiseEvent,
        CheckText,
        Recognize,
    }
}
