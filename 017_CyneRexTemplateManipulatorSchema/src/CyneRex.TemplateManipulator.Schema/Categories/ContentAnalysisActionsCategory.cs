/*
 * Defines the content-analysis action category through a fluent builder chain. The category is
 * keyed on ContentAnalysis and given a title and summary. Two actions are registered, each paired
 * with a private method that receives an ActionTypeBuilder and declares one variant's parameters
 * and result. Article extraction works on a browser tab, and context recognition works on supplied
 * text. The closing Build() turns the accumulated definition into an ActionCategory.
 */
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.ContentAnalysis;
using CyneRex.TemplateManipulator.V4.Enums.WebBrowser;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// Static and stateless, so Build can be called any number of times to produce a fresh
    /// category.
    /// </summary>
    public static class ContentAnalysisCategory
    {
        /// <summary>
        /// Details maps to article extraction and Topics maps to context recognition. Each enum
        /// value is passed both to Action and to the matching Variant call inside its builder
        /// method.
        /// </summary>
        public static ActionCategory Build() =>
            Category.Define(ActionAvailableTypeV4.ContentAnalysis)
                .Title("Content analysis")
                .Summary("Extract article content from a page or recognise the topic of a text.")
                .Action<ContentAnalysisActionTypeV4>(ContentAnalysisActionTypeV4.Details, "Article extraction — extract main article content from the current page (boilerplate removal).", BuildArticleExtraction)
                .Action<ContentAnalysisActionTypeV4>(ContentAnalysisActionTypeV4.Topics, "Context recognition — classify the topic / theme of the supplied text (or current tab).", BuildContextRecognition)
                .Build();

        /// <summary>
        /// Only this variant is restricted to the Desktop target. TabSelectorType must be one of
        /// the TabSelectorTypeV4 values. TabSelectorTypeValue is optional, but it becomes required
        /// when the selector is TabName or TabIndex. For example, a selector of TabIndex makes a
        /// value such as "0" mandatory, while other selector values leave the field optional. This
        /// result uses the plain-description overload, so it is not marked required.
        /// </summary>
        private static void BuildArticleExtraction(ActionTypeBuilder a) => a.Variant(ContentAnalysisActionTypeV4.Details,
            "Extract main article content from the current page.",
            v => v.Targets(CatalogTarget.Desktop)
                  .Param(ActionContentAnalysisParametersTypeV4.TabSelectorType, p => p.OfKind(ParameterKind.Enum).Required().Values<TabSelectorTypeV4>().Description("How to select the tab."))
                  .Param(ActionContentAnalysisParametersTypeV4.TabSelectorTypeValue, p => p.OfKind(ParameterKind.String)
                      .RequiredWhen(ActionContentAnalysisParametersTypeV4.TabSelectorType, TabSelectorTypeV4.TabName, TabSelectorTypeV4.TabIndex)
                      .Description("Tab name or 0-based index."))
                  .Result("OutputVariable", "Variable to receive the extracted article text."));

        /// <summary>
        /// MaxThemes must be at least 1, and MinRelevance must fall within 0..1.
        /// UsePredefinedLabels is optional, and its only allowed values are the strings "true" and
        /// "false". Unlike article extraction, this variant names no target and marks its
        /// OutputVariable result as required.
        /// </summary>
        private static void BuildContextRecognition(ActionTypeBuilder a) => a.Variant(ContentAnalysisActionTypeV4.Topics,
            // Parameter array is [Data, MaxThemes, MinRelevance, UseLabels] — the
            // enum's tab-selector fields aren't consumed by this variant.
            "Classify the topic / theme of supplied text. Real parameter array is [Data, MaxThemes, MinRelevance, UseLabels] — the tab-selector / tab fields on the enum are not consumed by this variant.",
            v => v.Param(ActionContentAnalysisParametersTypeV4.Data, p => p.OfKind(ParameterKind.String).Required()
                      .Description("Text to classify."))
                  .Param(ActionContentAnalysisParametersTypeV4.MaxThemes, p => p.OfKind(ParameterKind.Int).Required().MinValue(1)
                      .Description("Maximum number of themes to return.").Example("5"))
                  .Param(ActionContentAnalysisParametersTypeV4.MinRelevance, p => p.OfKind(ParameterKind.Double).Required().Range(0, 1)
                      .Description("Minimum relevance score in [0..1] to include a theme.").Example("0.3"))
                  .Param(ActionContentAnalysisParametersTypeV4.UsePredefinedLabels, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                      .Description("If true, classify against a predefined label set instead of free-form themes."))
                  .Result("OutputVariable", p => p.Required().Description("Variable to receive the classification result.")));
    }
}
