// Enum library of the action catalog: the members of the HTMLElement category.

namespace CyneRex.TemplateManipulator.V4.Enums.HtmlElement
{
    public enum ActionHtmlElementParametersTypeV4
    {
        Attribute,
        Value,
        EventName,
        Regex,
        Tab,
        SiteKey,
        InTab,
    }

    public enum HtmlElementActionTypeV4
    {
        SetAttribute,
        GetAttribute,
        RiseEvent,
        Recognize,
        SolveReCaptcha2,
        SolveHCaptcha,
        SolveFunCaptcha,
        ParsePage,
        TouchEvent,
        SwipeEvent,
        CheckText,
    }
}
