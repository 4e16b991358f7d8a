// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.TextProcessing
{
    public enum ActionTextProcessingTypeV4
    {
        Text_string,
        Pattern,
        Take,
        Number_int32,
        Range_string,
        IncludePattern,
        ExcludePattern,
        IfErrorShowMessage,
        Find_string,
        FindType,
        Replace_string,
        RowSplitter_string,
        RowType,
        ColSplitter_string,
        ColType,
        MethodOfCaseChanging,
        WhatToTrim,
        TrimPosition,
        CustomSymbols_string,
        IfEncodeInsertingVariablesText,
        Encoding_e,
        IsAdvanced_b,
        Splits_strings,
        AllowEmptyParts_b,
        I_int32,
        L_int32,
        Service,
        Source,
        Target,
        UseProjectProxySettings_b,
        AuthParameters,
    }

    public enum FindAndSplitterTypeV4
    {
        Text,
        Regex,
    }

    public enum MethodOfCaseChangingV4
    {

    }

    public enum RangeSelectorTypeV4
    {
        Number,
        Range,
    }

    public enum TextProcessingActionTypeV4
    {
        regex,
        replace,
        toList,
        toTable,
        toVariable,
        toLower,
        toUpper,
        trim,
        urlEncode,
        urlDecode,
        escape,
        spintax,
        split,
        toChar,
        substring,
        transliteration,
        translate,
        prepareToJS,
    }

    public enum TrimPositionV4
    {

    }

    public enum TrimTypeV4
    {
        CustomSymbols,
    }
}
