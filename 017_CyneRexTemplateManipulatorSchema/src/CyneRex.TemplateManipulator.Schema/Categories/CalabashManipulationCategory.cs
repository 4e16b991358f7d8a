using CyneRex.TemplateManipulator.Droid.Enums.CalabashManipulation;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;
using CyneRex.TemplateManipulator.V4.Enums;

namespace CyneRex.TemplateManipulator.Schema.Categories;

public static class CalabashManipulationCategory
{
    private static readonly string[] Finders = { "XPathFinder", "ElementFinderCalabash" };

    public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.CalabashManipulation)
        .Targets(CatalogTarget.ZDroid)
        .Title("Calabash manipulation")
        .Summary("ZDroid-only: device UI elements located by a finder — get an attribute, set a value, raise an event, recognize a captcha; check the screen text. " +
                 "XPathFinder is the default finder; ElementFinderCalabash (FinderType=CalabashDroidFinder, 'classic search') only when asked for by name.")
        .Bindings("FinderType",
            ElementFinders.XPathFinder(),
            ElementFinders.SearchConditionFinder("ElementFinderCalabash", "CalabashDroidFinder",
                "Classic (Calabash) search by attribute conditions.",
                new BindingFieldDefinition("Number", ParameterKind.Int, "0-based number of the match to take.", false, example: "0"),
                new BindingFieldDefinition("GroupNumber", ParameterKind.Int, "Priority tier: conditions of one tier apply together, tiers are tried in ascending order.", false, example: "0")))
        .Action(CalabashManipulationActionTypeDroid.GetAttribute, "Get attribute — read an attribute of the found element ('Screenshot' returns the element image as base64).", a => Element(a, CalabashManipulationActionTypeDroid.GetAttribute, v => v
            .Param(ActionCalabashManipulationParametersTypeDroid.Attribute, p => p.OfKind(ParameterKind.String).Required().Description("Attribute to read; 'Screenshot' returns the element image as base64.").Example("text"))
            .Result("OutputVariable", "Variable to receive the attribute value.")))
        .Action(CalabashManipulationActionTypeDroid.SetValue, "Set value — type text into the found element.", a => Element(a, CalabashManipulationActionTypeDroid.SetValue, v => v
            .Param(ActionCalabashManipulationParametersTypeDroid.Value, p => p.OfKind(ParameterKind.String).Required().Description("Text to enter."))))
        .Action(CalabashManipulationActionTypeDroid.RiseEvent, "Rise event — tap ('touch') or long-press ('long touch') the found element.", a => Element(a, CalabashManipulationActionTypeDroid.RiseEvent, v => v
            .Param(ActionCalabashManipulationParametersTypeDroid.EventName, p => p.OfKind(ParameterKind.String).Required().Description("'touch' for a tap, 'long touch' for a long press.").Example("touch"))))
        .Action(CalabashManipulationActionTypeDroid.Recognize, "Recognize — solve the captcha on the device screen with a captcha module.", a => Element(a, CalabashManipulationActionTypeDroid.Recognize, v => v
            .Param(ActionCalabashManipulationParametersTypeDroid.CaptchaModule, p => p.OfKind(ParameterKind.String).Required().Description("Captcha module.").Example("CapMonsterCloud.dll"))
            .Result("OutputVariable", r => r.Required().Description("Variable to receive the answer."))
            .Result("OutputWrongCaptchaUrlVariable", r => r.Required().Description("Variable to receive the wrong-captcha report URL."))))
        .Action(CalabashManipulationActionTypeDroid.CheckText, "Check text — check once whether the screen text matches a regex (found → OnSuccess, not found → OnError).", a => a
            .Variant(CalabashManipulationActionTypeDroid.CheckText, "Check the screen text once; no Wait parameter, delay with WaitBeforeFrom/WaitBeforeTo.", v => WaitBefore(v)
                .Param(ActionCalabashManipulationParametersTypeDroid.SourceType, p => p.OfKind(ParameterKind.String).Required().Description("Text source to check.").Example("CMD_SOURCE_TEXT"))
                .Param(ActionCalabashManipulationParametersTypeDroid.Regex, p => p.OfKind(ParameterKind.Regex).Required().Description("Pattern to look for."))
                .Result("OutputVariable", "Variable to receive the matched text.")))
        .Build();

    private static void Element(ActionTypeBuilder a, CalabashManipulationActionTypeDroid option, System.Action<VariantBuilder> build) => a
        .Variant(option, "Located by a finder (FinderType: XPathFinder or CalabashDroidFinder).", v =>
        {
            WaitBefore(v)
                .AcceptsBindings(Finders)
                .Param(ActionCalabashManipulationParametersTypeDroid.Wait, p => p.OfKind(ParameterKind.Int).MinValue(0).Description("Element timeout in seconds."));
            build(v);
        });

    private static VariantBuilder WaitBefore(VariantBuilder v) => v
        .Param(ActionCalabashManipulationParametersTypeDroid.WaitBeforeFrom, p => p.OfKind(ParameterKind.Int).MinValue(0).Description("Random delay before the action: lower bound, ms."))
        .Param(ActionCalabashManipulationParametersTypeDroid.WaitBeforeTo, p => p.OfKind(ParameterKind.Int).MinValue(0).Description("Random delay before the action: upper bound, ms."));
}
