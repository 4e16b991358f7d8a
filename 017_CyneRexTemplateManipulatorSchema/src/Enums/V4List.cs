// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.List
{
    public enum ActionListParametersTypeV4
    {
        Name,
        AddType,
        AddText,
        Text,
        SkipEmpty,
        ListName2,
        Range,
        DeleteRecord,
        GroupBy,
        Regex,
        CountType,
        CountText,
        DeleteType,
        SortType,
        NumericSort,
        JoinType,
        FileName,
        AppendToFile,
        CreateFileIfNoExist,
        ExitFail,
    }

    public enum ListActionTypeV4
    {
        Add,
        AddText,
        AddFromList,
        GetString,
        Count,
        Delete,
        RemoveDuplicates,
        Sort,
        Shuffle,
        Join,
        SaveToFile,
        BindToFile,
        SelectRange,
    }

    public enum ListCountTypeV4
    {

    }

    public enum ListDeleteTypeV4
    {

    }

    public enum ListGetRowType
    {
        Regex,
        NotRegex,
        Contains,
        NotContains,
        Pattern,
    }
}
