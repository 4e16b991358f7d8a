using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.HtmlElement;

namespace CyneRex.TemplateManipulator.Schema.Categories;

public static class HtmlElementCategory
{
    private static readonly string[] Finders = { "XPathFinder", "DomFinder", "IntelliSearch", "RawCoordinatesFinder" };

    public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.HTMLElement)
        .Title("HTML element")
        .Summary("Browser page elements located by an element finder: get/set attributes, raise events, parse the page, check text, solve captchas. " +
                 "When a variant accepts both XPathFinder and DomFinder/IntelliSearch, pick XPathFinder.")
        .Targets(CatalogTarget.Desktop)
        .Bindings("FinderType",
            ElementFinders.XPathFinder(),
            ElementFinders.SearchConditionFinder("DomFinder", "DomFinder", "Search by tag and attribute conditions.",
                new BindingFieldDefinition("Tag", ParameterKind.String, "HTML tag name.", false, example: "div")),
            new BindingDefinition("IntelliSearch", "IntelliSearch", "Intelligent element search.", null),
            new BindingDefinition("RawCoordinatesFinder", "RawCoordinatesFinder", "Element at page coordinates.", null))
        .Action(HtmlElementActionTypeV4.SetAttribute, "Set attribute — set an attribute (e.g. 'value') of the found element.", a => Element(a, HtmlElementActionTypeV4.SetAttribute, v => v
            .Param(ActionHtmlElementParametersTypeV4.Attribute, p => p.OfKind(ParameterKind.String).Required().Description("Attribute to set.").Example("value"))
            .Param(ActionHtmlElementParametersTypeV4.Value, p => p.OfKind(ParameterKind.String).Description("Value to set."))))
        .Action(HtmlElementActionTypeV4.GetAttribute, "Get attribute — read an attribute of the found element.", a => Element(a, HtmlElementActionTypeV4.GetAttribute, v => v
            .Param(ActionHtmlElementParametersTypeV4.Attribute, p => p.OfKind(ParameterKind.String).Required().Description("Attribute to read."))
            .Result("OutputVariable", "Variable to receive the attribute value.")))
        .Action(HtmlElementActionTypeV4.RiseEvent, "Rise event — raise a DOM event (e.g. 'click') on the found element.", a => Element(a, HtmlElementActionTypeV4.RiseEvent, v => v
            .Param(ActionHtmlElementParametersTypeV4.EventName, p => p.OfKind(ParameterKind.String).Required().Description("Event to raise.").Example("click"))))
        .Action(HtmlElementActionTypeV4.Recognize, "Recognize — recognize the captcha image of the found element.", a => Element(a, HtmlElementActionTypeV4.Recognize, v => v
            .Result("OutputVariable", "Variable to receive the recognized text.")))
        .Action(HtmlElementActionTypeV4.SolveReCaptcha2, "Solve reCAPTCHA v2 in a browser tab.", a => Captcha(a, HtmlElementActionTypeV4.SolveReCaptcha2))
        .Action(HtmlElementActionTypeV4.SolveHCaptcha, "Solve hCaptcha in a browser tab.", a => Captcha(a, HtmlElementActionTypeV4.SolveHCaptcha))
        .Action(HtmlElementActionTypeV4.SolveFunCaptcha, "Solve FunCaptcha in a browser tab.", a => Captcha(a, HtmlElementActionTypeV4.SolveFunCaptcha))
        .Action(HtmlElementActionTypeV4.ParsePage, "Parse page — collect the found elements into a list.", a => Element(a, HtmlElementActionTypeV4.ParsePage, v => v
            .Result("OutputList", "List that receives the parsed items.")))
        .Action(HtmlElementActionTypeV4.TouchEvent, "Touch event — emulate a touch on the found element.", a => Element(a, HtmlElementActionTypeV4.TouchEvent, v => _ = v))
        .Action(HtmlElementActionTypeV4.SwipeEvent, "Swipe event — emulate a swipe on the found element.", a => Element(a, HtmlElementActionTypeV4.SwipeEvent, v => _ = v))
        .Action(HtmlElementActionTypeV4.CheckText, "Check text — check the found element's text against a regex.", a => Element(a, HtmlElementActionTypeV4.CheckText, v => v
            .Param(ActionHtmlElementParametersTypeV4.Regex, p => p.OfKind(ParameterKind.Regex).Required().Description("Pattern the text must match."))
            .Result("OutputVariable", "Variable to receive the matched text.")))
        .Build();

    private static void Element(ActionTypeBuilder a, HtmlElementActionTypeV4 option, System.Action<VariantBuilder> build) => a
        .Variant(option, "Located by an element finder (FinderType: XPathFinder, DomFinder, IntelliSearch, RawCoordinatesFinder).", v =>
        {
            v.AcceptsBindings(Finders);
            build(v);
        });

    private static void Captcha(ActionTypeBuilder a, HtmlElementActionTypeV4 option) => a
        .Variant(option, "Solve the captcha of a page in a browser tab.", v => v
            .Param(ActionHtmlElementParametersTypeV4.Tab, p => p.OfKind(ParameterKind.String).Description("Browser tab of the captcha."))
            .Param(ActionHtmlElementParametersTypeV4.SiteKey, p => p.OfKind(ParameterKind.String).Description("Site key of the captcha."))
            .Param(ActionHtmlElementParametersTypeV4.InTab, p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("Solve inside the tab.")));
}
