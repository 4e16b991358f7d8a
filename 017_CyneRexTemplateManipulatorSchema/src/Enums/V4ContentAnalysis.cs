// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.V4.Enums.ContentAnalysis
{
    public enum ActionContentAnalysisParametersTypeV4
    {
        TabSelectorType,
        TabSelectorTypeValue,
        Data,
        MaxThemes,
        MinRelevance,
        UsePredefinedLabels,
    }

    public enum ContentAnalysisActionTypeV4
    {
        [EnumMember(Value = "ArticleExtraction")] Details,
        [EnumMember(Value = "ContextRecognition")] Topics,
    }
}
