/*
 * Defines the schema for the Emulation action category. Build starts a definition for the
 * Emulation action type, gives it a title, a summary and the Desktop target, and registers four
 * action types, each with a label and a callback. The fluent builder passes each callback an
 * ActionTypeBuilder. Each callback here adds one variant that lists its parameters with kind,
 * requiredness, allowed values and ranges. RequiredWhen makes one parameter depend on the value of
 * another in the same variant, and the chain ends with Build to produce the ActionCategory.
 */
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Emulation;
using CyneRex.TemplateManipulator.V4.Enums.WebBrowser;
using static CyneRex.TemplateManipulator.Schema.Builder.Category;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// Holds no state; each Build call runs the whole definition chain again.
    /// </summary>
    public static class EmulationCategory
    {
        /// <summary>
        /// Targets limits this category to CatalogTarget.Desktop. Each Action call passes the enum
        /// value, a readable label and the builder callback that fills in that action's parameters.
        /// </summary>
        public static ActionCategory Build() => Define(ActionAvailableTypeV4.Emulation)
            .Title("Emulation").Summary("Mouse / keyboard input emulation, image-based clicks, and natural pageview simulation.")
            .Targets(CatalogTarget.Desktop)
            .Action<EmulationActionTypeV4>(EmulationActionTypeV4.Mouse, "Mouse — emulate mouse click / move at coordinates.", BuildMouseClick)
            .Action<EmulationActionTypeV4>(EmulationActionTypeV4.Keyboard, "Keyboard — emulate keyboard typing.", BuildKeyboard)
            .Action<EmulationActionTypeV4>(EmulationActionTypeV4.ImageClick, "Image click — emulate a click at the location matching a reference image.", BuildImageClick)
            .Action<EmulationActionTypeV4>(EmulationActionTypeV4.Pageview, "Pageview simulation — emulate human-like page viewing behaviour.", BuildPageview)
            .Build();

        /// <summary>
        /// All six parameters are required. The four integer bounds, X min/max and Y min/max, form
        /// the rectangle a click may land in. The button or gesture and the distribution enum then
        /// decide how the exact point inside it is picked. For example, X bounds 100..200 and Y
        /// bounds 50..80 confine the click to a 100 by 30 pixel area.
        /// </summary>
        private static void BuildMouseClick(Builder.ActionTypeBuilder a) => a
            .Variant(EmulationActionTypeV4.Mouse, "Emulate a mouse click in a coordinate range.", v => v
                .Param(ActionEmulationParametersTypeV4.MouseClickTopLeftCornerArgumentMinX, p => p.OfKind(ParameterKind.Int).Required().Description("Minimum X coordinate (px)."))
                .Param(ActionEmulationParametersTypeV4.MouseClickTopLeftCornerArgumentMaxX, p => p.OfKind(ParameterKind.Int).Required().Description("Maximum X coordinate (px)."))
                .Param(ActionEmulationParametersTypeV4.MouseClickBottomRightCornerArgumentMinY, p => p.OfKind(ParameterKind.Int).Required().Description("Minimum Y coordinate (px)."))
                .Param(ActionEmulationParametersTypeV4.MouseClickBottomRightCornerArgumentMaxY, p => p.OfKind(ParameterKind.Int).Required().Description("Maximum Y coordinate (px)."))
                .Param(ActionEmulationParametersTypeV4.MouseButtonClickArgument, p => p.OfKind(ParameterKind.Enum).Required().Values<MouseButtonClickTypeV4>().Description("Mouse button / gesture to perform."))
                .Param(ActionEmulationParametersTypeV4.MouseClickDistributionArgument, p => p.OfKind(ParameterKind.Enum).Required().Values<ClickDistributionTypeV4>().Description("How to pick the exact point inside the rectangle.")));

        /// <summary>
        /// Only the text to type is required. The delay between keystrokes has no Required call, so
        /// a template may leave it out.
        /// </summary>
        private static void BuildKeyboard(Builder.ActionTypeBuilder a) => a
            .Variant(EmulationActionTypeV4.Keyboard, "Emulate keyboard typing.", v => v
                .Param(ActionEmulationParametersTypeV4.KeyboardTyping, p => p.OfKind(ParameterKind.String).Required().Description("Text or key sequence to type. Supports special-key tokens (e.g. {Enter})."))
                .Param(ActionEmulationParametersTypeV4.KeyboardDelayBetweenKeystrokes, p => p.OfKind(ParameterKind.Int).Description("Delay between keystrokes in milliseconds.")));

        /// <summary>
        /// The Param calls follow the same order as the real parameter array named in the
        /// description. The tab string is required only when the tab selector equals ByName or
        /// ByIndex; any other selector value leaves it optional. The confidence is an optional
        /// integer limited to 0..100, and its description states that 99 is used when it is empty.
        /// </summary>
        private static void BuildImageClick(Builder.ActionTypeBuilder a) => a
            .Variant(EmulationActionTypeV4.ImageClick,
                "Find a reference image on screen and click on it. Real parameter array: [TabSelectorType, Tab, Image, MouseButtonClick, ConfidenceInterval, TargetVector].",
                v => v
                    .Param(ActionEmulationParametersTypeV4.EmulateMouseClickImageClickTabSelectorArgument, p => p.OfKind(ParameterKind.Enum).Required().Values<TabSelectorTypeV4>().Description("How to select the tab where the image is searched."))
                    .Param(ActionEmulationParametersTypeV4.EmulateMouseClickImageClickSingleTabSelectorArgument, p => p.OfKind(ParameterKind.String).RequiredWhen(ActionEmulationParametersTypeV4.EmulateMouseClickImageClickTabSelectorArgument, TabSelectorTypeV4.ByName, TabSelectorTypeV4.ByIndex).Description("Tab name or 0-based index."))
                    .Param(ActionEmulationParametersTypeV4.EmulateMouseClickImageClickImageArgument, p => p.OfKind(ParameterKind.FilePath).Required().Description("Path to the reference image to find."))
                    .Param(ActionEmulationParametersTypeV4.MouseButtonClickArgument, p => p.OfKind(ParameterKind.Enum).Required().Values<MouseButtonClickTypeV4>().Description("Mouse button / gesture to perform."))
                    .Param(ActionEmulationParametersTypeV4.MouseClickImageClickConfidenceIntervalArgument, p => p.OfKind(ParameterKind.Int).Range(0, 100).Description("Minimum match confidence as a percentage 0..100. Defaults to 99 when empty."))
                    .Param(ActionEmulationParametersTypeV4.MouseClickImageClickTargetVectorArgument, p => p.OfKind(ParameterKind.String).Description("Optional click offset vector relative to the matched image.")));

        /// <summary>
        /// MinVersion sets a minimum version for this variant. It declares only the three
        /// parameters of its real array, even though the enum also has tab fields. The min and max
        /// times are required only when the simulation type is Custom, and each must be at least 0.
        /// With any other type, both may be left out.
        /// </summary>
        private static void BuildPageview(Builder.ActionTypeBuilder a) => a
            .Variant(EmulationActionTypeV4.Pageview, "Emulate human-like pageview: mouse movement and scrolling. Real parameter array: [PageviewSimulationType, PageviewSimulationMinTime, PageviewSimulationMaxTime] — the tab-selector / tab fields on the enum are not consumed by this variant.",
                v => v.MinVersion("7.6.0.0")
                    .Param(ActionEmulationParametersTypeV4.PageviewSimulationType, p => p.OfKind(ParameterKind.Enum).Required().Values<PageviewSimulationType>().Description("Simulation strategy."))
                    .Param(ActionEmulationParametersTypeV4.PageviewSimulationMinTime, p => p.OfKind(ParameterKind.Int).RequiredWhen(ActionEmulationParametersTypeV4.PageviewSimulationType, PageviewSimulationType.Custom).MinValue(0).Description("Minimum simulation time in seconds (when PageviewSimulationType=Custom)."))
                    .Param(ActionEmulationParametersTypeV4.PageviewSimulationMaxTime, p => p.OfKind(ParameterKind.Int).RequiredWhen(ActionEmulationParametersTypeV4.PageviewSimulationType, PageviewSimulationType.Custom).MinValue(0).Description("Maximum simulation time in seconds (when PageviewSimulationType=Custom).")));
    }
}
