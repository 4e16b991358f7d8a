// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.Droid.Enums.Emulation
{
    public enum ActionEmulationParametersTypeDroid
    {
        XMin,
        XMax,
        YMin,
        YMax,
        Long,
        ClickDistribution,
        Latency,
        Text,
        Curved,
        Bending,
        LongTouchAndSwipe,
        Duration,
        WaitBeforeFrom,
        WaitBeforeTo,
        ColorMode,
        Image,
        ConfidenceInterval,
        TargetVector,
        Wait,
        Threshold,
        SearchArea,
        PixelColor,
        TouchType,
        Variation,
        OffsetX,
        OffsetY,
    }

    public enum ClickDistributionTypeDroid
    {
        Normal,
        Random,
    }

    public enum EmulationActionTypeDroid
    {
        Touch,
        KeyPress,
        Swipe,
        ImageClick,
        PixelClick,
    }

    public enum ImageColorModeType
    {
        RGB,
        Gray,
        BlackWhite,
        Contour,
    }

    public enum TouchTypeDroid
    {
        Touch,
        LongTouch,
        None,
    }
}
