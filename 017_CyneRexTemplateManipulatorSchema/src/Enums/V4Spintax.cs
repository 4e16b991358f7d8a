// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.Spintax
{
    public enum ActionSpintaxParametersTypeV4
    {
        WordAi_Text,
        WordAi_SpintaxType,
        WordAi_QualityTurning,
        WordAi_Quality,
        WordAi_Uniqueness,
        WordAi_Secure,
        WordAi_CustomSynonyms,
        WordAi_NumberOfReworks,
        WordAi_IsReturnAllResults,
        WordAi_IsReturnJsonResponce,
        WordAi_ExtraParameters,
        ArticleForge_KeyWord,
        ArticleForge_SubKeyWords,
        ArticleForge_Length,
        ArticleForge_Quality,
        ArticleForge_IncludeTitle,
        ArticleForge_IncludeImages,
        ArticleForge_IncludeVideos,
        ArticleForge_Links,
        ArticleForge_SentenceVariant,
        ArticleForge_ParagraphVariant,
        ArticleForge_ShuffleParagraphs,
        ArticleForge_SpintaxType,
        ArticleForge_RewriteSentences,
        ArticleForge_RearrangeSentences,
        ArticleForge_UseTurning,
        ArticleForge_NumberOfReworks,
        ArticleForge_Uniqueness,
        ArticleForge_Reworks,
    }

    public enum SpintaxActionTypeV4
    {
        WordAi,
        ArticleForge,
    }
}
