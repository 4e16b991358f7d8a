/*
 * Builds the schema entry for the content-creation category, which offers two actions, WordAi
 * spinning and ArticleForge generation. Build opens a fluent chain with Category.Define, sets the
 * title and summary, and registers each action with its enum value, a summary and a callback.
 * BuildWordAi and BuildArticleForge are those callbacks: each takes an ActionTypeBuilder and
 * declares one variant with a minimum version, its typed parameters and an output variable. The
 * chain ends with Build, which yields the ActionCategory. The class has no fields, so nothing is
 * shared between the builder methods.
 */
using System;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Spintax;

namespace CyneRex.TemplateManipulator.Schema.Categories;

/// <summary>
/// Static holder for the category definition; callers reach it only through Build, because the two
/// variant builders are private.
/// </summary>
public static class SpintaxCategory
{
    /// <summary>
    /// The order of the Action calls is the order the two actions are registered in the category.
    /// Each Action call pairs a SpintaxActionTypeV4 value with the private method that describes
    /// it. The enum value passed here must match the one each callback passes to Variant, or the
    /// action and its variant name different types. The final Build turns the accumulated
    /// definition into the returned ActionCategory.
    /// </summary>
    public static ActionCategory Build() =>
        Category.Define(ActionAvailableTypeV4.Category_Spintax)
            .Title("Create content")
            .Summary("Article spinning and generation via external services (WordAi, ArticleForge).")
            .Action<SpintaxActionTypeV4>(
                SpintaxActionTypeV4.WordAi,
                summary: "WordAi — spin existing text using WordAi.",
                BuildWordAi)
            .Action<SpintaxActionTypeV4>(
                SpintaxActionTypeV4.ArticleForge,
                summary: "ArticleForge — generate articles from a keyword using ArticleForge.",
                BuildArticleForge)
            .Build();

    /// <summary>
    /// Declares the single WordAi variant; both variants in this file share the same minimum
    /// version of 7.7.1.0. Text is the only parameter marked Required, so a WordAi action with just
    /// Text set satisfies the schema and every other setting is optional. Boolean parameters are
    /// restricted by Values to the literal strings "true" and "false", so a value such as "yes"
    /// falls outside the declared set. NumberOfReworks is typed Int, while the quality, uniqueness
    /// and spin-type settings stay String and are matched against names from their V4 enums. The
    /// spun text is written to the variable named by OutputVariable.
    /// </summary>
    private static void BuildWordAi(ActionTypeBuilder a) =>
        a.Variant(SpintaxActionTypeV4.WordAi, "Spin existing text using WordAi.", v => v
            .MinVersion("7.7.1.0")
            .Param(ActionSpintaxParametersTypeV4.WordAi_Text,
                p => p.OfKind(ParameterKind.String).Required().Description("Text to spin."))
            .Param(ActionSpintaxParametersTypeV4.WordAi_SpintaxType,
                p => p.OfKind(ParameterKind.String).Description("WordAi spin type (e.g. 'Regular', 'Turing'). See WordAiSpintaxTypeV4."))
            .Param(ActionSpintaxParametersTypeV4.WordAi_QualityTurning,
                p => p.OfKind(ParameterKind.String).Description("Quality preset for the regular spinner."))
            .Param(ActionSpintaxParametersTypeV4.WordAi_Quality,
                p => p.OfKind(ParameterKind.String).Description("Quality preset for the Turing spinner."))
            .Param(ActionSpintaxParametersTypeV4.WordAi_Uniqueness,
                p => p.OfKind(ParameterKind.String).Description("Uniqueness level (per WordAiSpintaxUniquenessV4)."))
            .Param(ActionSpintaxParametersTypeV4.WordAi_Secure,
                p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("When true, instruct WordAi to protect designated words from spinning (the word list comes from project-level WordAi config, not this parameter)."))
            .Param(ActionSpintaxParametersTypeV4.WordAi_CustomSynonyms,
                p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("When true, use custom synonyms when spinning."))
            .Param(ActionSpintaxParametersTypeV4.WordAi_NumberOfReworks,
                p => p.OfKind(ParameterKind.Int).Description("Number of rewrites to request."))
            .Param(ActionSpintaxParametersTypeV4.WordAi_IsReturnAllResults,
                p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("If true, return all generated rewrites."))
            .Param(ActionSpintaxParametersTypeV4.WordAi_IsReturnJsonResponce,
                p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("If true, return the raw JSON response."))
            .Param(ActionSpintaxParametersTypeV4.WordAi_ExtraParameters,
                p => p.OfKind(ParameterKind.String).Description("Service-specific extra parameters."))
            .Result("OutputVariable", "Variable to receive the spun text."));

    /// <summary>
    /// Declares the single ArticleForge variant; KeyWord is its only Required parameter, and all
    /// the others are optional. IncludeImages and IncludeVideos are Double, so a probability is
    /// written as an en-culture decimal such as 0.5. The variation levels and NumberOfReworks are
    /// Int. The other flags are Bool and limited to "true" or "false". When Reworks is true, the
    /// generated article is chained through WordAi. The final parameter reuses the
    /// WordAi_ExtraParameters key from the WordAi variant. The article lands in the OutputVariable
    /// result, the same result name that the WordAi variant uses.
    /// </summary>
    private static void BuildArticleForge(ActionTypeBuilder a) =>
        a.Variant(SpintaxActionTypeV4.ArticleForge, "Generate an article from a keyword using ArticleForge.", v => v
            .MinVersion("7.7.1.0")
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_KeyWord,
                p => p.OfKind(ParameterKind.String).Required().Description("Main keyword for article generation."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_SubKeyWords,
                p => p.OfKind(ParameterKind.String).Description("Sub-keywords (comma- or newline-separated)."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_Length,
                p => p.OfKind(ParameterKind.String).Description("Article length (per ArticleForgeSpintaxLengthV4)."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_Quality,
                p => p.OfKind(ParameterKind.String).Description("Article quality (per ArticleForgeSpintaxQualityV4)."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_IncludeTitle,
                p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("Include a title."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_IncludeImages,
                p => p.OfKind(ParameterKind.Double).Description("Probability of including images (decimal, en culture)."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_IncludeVideos,
                p => p.OfKind(ParameterKind.Double).Description("Probability of including videos (decimal, en culture)."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_Links,
                p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("Insert auto-links."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_SentenceVariant,
                p => p.OfKind(ParameterKind.Int).Description("Sentence variation level (currently unused)."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_ParagraphVariant,
                p => p.OfKind(ParameterKind.Int).Description("Paragraph variation level (currently unused)."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_ShuffleParagraphs,
                p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("Shuffle paragraphs."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_SpintaxType,
                p => p.OfKind(ParameterKind.String).Description("Spinner type."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_RewriteSentences,
                p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("Rewrite sentences."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_RearrangeSentences,
                p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("Rearrange sentences."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_UseTurning,
                p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("Use the Turing spinner inside ArticleForge."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_NumberOfReworks,
                p => p.OfKind(ParameterKind.Int).Description("Number of rewrites."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_Uniqueness,
                p => p.OfKind(ParameterKind.String).Description("Uniqueness level (per ArticleForgeSpintaxUniquenessV4)."))
            .Param(ActionSpintaxParametersTypeV4.ArticleForge_Reworks,
                p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("If true, chain the result through WordAi."))
            .Param(ActionSpintaxParametersTypeV4.WordAi_ExtraParameters,
                p => p.OfKind(ParameterKind.String).Description("Service-specific extra parameters."))
            .Result("OutputVariable", "Variable to receive the generated article."));
}
