/*
 * Describes, as schema metadata only, the text-processing action category. Build opens a category
 * definition keyed on the TextProcessing action type, registers each action enum value with a
 * one-line summary and a callback, and ends with Build to produce the Model.ActionCategory. Each
 * private Build* callback receives an ActionTypeBuilder and declares one or more variants, listing
 * their parameters and named result slots. A parameter entry gives its kind, whether it is
 * required or conditionally required, its allowed values, a description and an example. The only
 * state shared between callbacks is the SplitterMacroDoc constant, which is spliced into separator
 * descriptions; no text is processed here.
 */
using System;
using CyneRex.TemplateManipulator.Schema.Builder;
using V4Text = CyneRex.TemplateManipulator.V4.Enums.TextProcessing;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// Text processing action category (TextProcessing.*): regex, replace, split, case conversion,
    /// trim, URL encode/decode, escape, spintax, substring, transliteration, translate, etc.
    /// </summary>
    public static class TextProcessingCategory
    {
        /// <summary>
        /// Assembles the whole category in one fluent chain of eighteen Action registrations and
        /// returns the result. The chain ends in the terminal Build call, so any new action must be
        /// inserted before that call.
        /// </summary>
        public static Model.ActionCategory Build()
        {
            // Each Action line pairs an enum value with a summary and the callback that declares
            // its variants. BuildToCase is passed for both toLower and toUpper, and it declares a
            // variant for each of those two values itself, so editing the case parameters there
            // affects both actions.
            return Category
                .Define(V4.Enums.ActionAvailableTypeV4.TextProcessing)
                .Title("Text processing")
                .Summary("Text manipulation: regex extraction, replace, split, case conversion, trim, URL encode/decode, transliteration, translation, spintax.")
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.regex, "Regex — extract data from text via regular expressions.", BuildRegex)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.replace, "Replace — replace text by literal or regex pattern.", BuildReplace)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.toList, "Split text into a list by a separator.", BuildToList)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.toTable, "Split text into a table by row and column separators.", BuildToTable)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.toVariable, "Save the given text to a variable.", BuildToVariable)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.toLower, "Convert text to lowercase.", BuildToCase)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.toUpper, "Convert text to uppercase.", BuildToCase)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.trim, "Trim whitespace or custom symbols from one or both ends.", BuildTrim)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.urlEncode, "URL-encode text.", BuildUrlEncode)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.urlDecode, "URL-decode text.", BuildUrlDecode)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.escape, "Process escape sequences (\\n, \\t, \\\\, etc.) in the text.", BuildEscape)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.spintax, "Process spintax {a|b|c} text into a single random variant.", BuildSpintax)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.split, "Split text into multiple variables by definition strings.", BuildSplit)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.toChar, "Convert a single character to its numeric code or vice versa.", BuildToChar)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.substring, "Extract a substring by character index range.", BuildSubstring)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.transliteration, "Transliterate text between Cyrillic and Latin alphabets.", BuildTransliteration)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.translate, "Translate text between languages via an external service.", BuildTranslate)
                .Action<V4Text.TextProcessingActionTypeV4>(V4Text.TextProcessingActionTypeV4.prepareToJS, "Escape text so it can be safely embedded in a JavaScript string literal.", BuildPrepareToJs)
                .Build();
        }

        /// <summary>
        /// This wording is appended to the RowSplitter description of toList and to both the
        /// RowSplitter and ColSplitter descriptions of toTable, so editing it changes all three at
        /// once. The "\\n" in the C# source becomes a backslash followed by n in the resulting
        /// text, not a newline character.
        /// </summary>
        private const string SplitterMacroDoc = "Use the macro tokens '{-String.Enter-}' for newline and '{-String.Space-}' for space. Pass any other literal text with Type='Text', or a regex pattern with Type='Regex'. Do NOT pass a raw '\\n' character.";

        /// <summary>
        /// Declares the regex extraction variant. Take is a required enum drawn from
        /// RangeSelectorTypeV4. Number_int32 and Range_string become required only when Take equals
        /// Number or Range respectively; for example, Take=Range with Range '1-5' needs no Number.
        /// IncludePattern, ExcludePattern and IfErrorShowMessage carry no Required call. Four
        /// alternative result slots are declared: a list, a table, named variables and a single
        /// variable.
        /// </summary>
        private static void BuildRegex(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.regex,
                "Extract substring(s) by regex from the source Text.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Source text to process."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Pattern, p => p.OfKind(Model.ParameterKind.Regex).Required().Description("Regular expression pattern.").Example("\\\\d+"))
                    .Param(V4Text.ActionTextProcessingTypeV4.Take, p => p.OfKind(Model.ParameterKind.Enum).Required().Values<V4Text.RangeSelectorTypeV4>().Description("Which match(es) to keep."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Number_int32, p => p.OfKind(Model.ParameterKind.Int).RequiredWhen(V4Text.ActionTextProcessingTypeV4.Take, V4Text.RangeSelectorTypeV4.Number).Description("0-based match index when Take=Number."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Range_string, p => p.OfKind(Model.ParameterKind.String).RequiredWhen(V4Text.ActionTextProcessingTypeV4.Take, V4Text.RangeSelectorTypeV4.Range).Description("Range of matches when Take=Range, e.g. '1-5'.").Example("1-5"))
                    .Param(V4Text.ActionTextProcessingTypeV4.IncludePattern, p => p.OfKind(Model.ParameterKind.Regex).Description("Optional secondary match pattern applied to the regex result."))
                    .Param(V4Text.ActionTextProcessingTypeV4.ExcludePattern, p => p.OfKind(Model.ParameterKind.Regex).Description("Optional pattern; matches matching this are excluded from the result."))
                    .Param(V4Text.ActionTextProcessingTypeV4.IfErrorShowMessage, p => p.OfKind(Model.ParameterKind.Bool).Values("true", "false").Description("If true, raise an error when there are no matches."))
                    .Result("OutputList", "Variable to store all matches as a list.")
                    .Result("OutputTable", "Variable to store match groups as a table.")
                    .Result("OutputVariables", "Set named variables from named regex groups.")
                    .Result("OutputVariable", "Variable to store a single match."));
        }

        /// <summary>
        /// Declares the replace variant. Unlike BuildRegex, Take is not marked Required and its
        /// allowed values are written as plain strings. The RequiredWhen conditions on Number_int32
        /// and Range_string compare against the strings "Number" and "Range". These must stay
        /// spelled exactly as in the Values list, since no enum ties them together here. FindType
        /// chooses whether Find_string is treated as literal text or as a regex.
        /// </summary>
        private static void BuildReplace(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.replace,
                "Replace occurrences in text by literal or regex pattern.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Source text."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Find_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text or regex to find."))
                    .Param(V4Text.ActionTextProcessingTypeV4.FindType, p => p.OfKind(Model.ParameterKind.Enum).Required().Values<V4Text.FindAndSplitterTypeV4>().Description("Whether Find is a literal text or a regex."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Replace_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Replacement string."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Take, p => p.OfKind(Model.ParameterKind.Enum)
                        .Values("All", "First", "Last", "Number", "Range")
                        .Description("Which occurrences to replace."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Number_int32, p => p.OfKind(Model.ParameterKind.Int)
                        .RequiredWhen(V4Text.ActionTextProcessingTypeV4.Take, "Number")
                        .Description("0-based occurrence index when Take=Number."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Range_string, p => p.OfKind(Model.ParameterKind.String)
                        .RequiredWhen(V4Text.ActionTextProcessingTypeV4.Take, "Range")
                        .Description("Range of occurrences when Take=Range, e.g. '1-3'."))
                    .Result("OutputVariable", "Variable to store the result."));
        }

        /// <summary>
        /// Declares the toList variant, which splits the source text on RowSplitter, whose meaning
        /// depends on RowType. With the example '{-String.Enter-}' and RowType=Text, the separator
        /// is the newline macro; RowType=Regex is meant only when RowSplitter holds an actual
        /// pattern. The OutputList result uses the lambda overload so it can be marked Required,
        /// unlike the two-argument Result form used by most other variants.
        /// </summary>
        private static void BuildToList(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.toList,
                "Split text into a list by a row separator.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Source text."))
                    .Param(V4Text.ActionTextProcessingTypeV4.RowSplitter_string, p => p.OfKind(Model.ParameterKind.String).Required()
                        .Description("Row separator. " + SplitterMacroDoc)
                        .Example("{-String.Enter-}"))
                    .Param(V4Text.ActionTextProcessingTypeV4.RowType, p => p.OfKind(Model.ParameterKind.Enum).Required().Values<V4Text.FindAndSplitterTypeV4>()
                        .Description("Whether RowSplitter is literal text or a regex. Use 'Text' for the Enter/Space macros and for custom literals; 'Regex' only when RowSplitter contains an actual regex pattern."))
                    .Result("OutputList", r => r.Required().Description("List to store the result.")));
        }

        /// <summary>
        /// Declares the toTable variant, which takes two separators, RowSplitter and ColSplitter,
        /// each paired with its own literal-or-regex switch (RowType and ColType). With RowSplitter
        /// '{-String.Enter-}' and ColSplitter ';', both typed Text, the descriptions imply rows on
        /// newlines and cells on semicolons. OutputTable is marked Required through the lambda
        /// overload, as in BuildToList.
        /// </summary>
        private static void BuildToTable(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.toTable,
                "Split text into a table by row and column separators.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Source text."))
                    .Param(V4Text.ActionTextProcessingTypeV4.RowSplitter_string, p => p.OfKind(Model.ParameterKind.String).Required()
                        .Description("Row separator. " + SplitterMacroDoc)
                        .Example("{-String.Enter-}"))
                    .Param(V4Text.ActionTextProcessingTypeV4.RowType, p => p.OfKind(Model.ParameterKind.Enum).Required().Values<V4Text.FindAndSplitterTypeV4>().Description("Whether RowSplitter is literal text or a regex."))
                    .Param(V4Text.ActionTextProcessingTypeV4.ColSplitter_string, p => p.OfKind(Model.ParameterKind.String).Required()
                        .Description("Column separator. " + SplitterMacroDoc)
                        .Example(";"))
                    .Param(V4Text.ActionTextProcessingTypeV4.ColType, p => p.OfKind(Model.ParameterKind.Enum).Required().Values<V4Text.FindAndSplitterTypeV4>().Description("Whether ColSplitter is literal text or a regex."))
                    .Result("OutputTable", r => r.Required().Description("Table to store the result.")));
        }

        /// <summary>
        /// Declares a variant with a single required Text parameter and one OutputVariable result.
        /// Its summary presents it as a way to store the value of an inline expression.
        /// </summary>
        private static void BuildToVariable(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.toVariable,
                "Save text to a variable (useful for inline expressions).",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text or expression to save."))
                    .Result("OutputVariable", "Variable to write to."));
        }

        /// <summary>
        /// Serves both case actions: the first call declares the toLower variant and the chained
        /// Variant call declares toUpper, with identical parameters. MethodOfCaseChanging is
        /// required and, per its description, picks all letters, word-initial letters or only the
        /// first letter. Any parameter change has to be made in both variants to keep them
        /// matching.
        /// </summary>
        private static void BuildToCase(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.toLower,
                "Convert text to lowercase.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text to convert."))
                    .Param(V4Text.ActionTextProcessingTypeV4.MethodOfCaseChanging, p => p.OfKind(Model.ParameterKind.Enum).Required().Values<V4Text.MethodOfCaseChangingV4>().Description("Whether to apply to all letters, only first letters of words, or only the first letter."))
                    .Result("OutputVariable", "Variable for the result."))
            .Variant(V4Text.TextProcessingActionTypeV4.toUpper,
                "Convert text to uppercase.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text to convert."))
                    .Param(V4Text.ActionTextProcessingTypeV4.MethodOfCaseChanging, p => p.OfKind(Model.ParameterKind.Enum).Required().Values<V4Text.MethodOfCaseChangingV4>().Description("Whether to apply to all letters, only first letters of words, or only the first letter."))
                    .Result("OutputVariable", "Variable for the result."));
        }

        /// <summary>
        /// Declares the trim variant, in which WhatToTrim and TrimPosition are both required enums.
        /// CustomSymbols_string becomes required only when WhatToTrim is TrimTypeV4.CustomSymbols;
        /// otherwise it can be left out. Its example is written with escaped quotes, so the example
        /// text itself includes double-quote characters around the symbols.
        /// </summary>
        private static void BuildTrim(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.trim,
                "Trim whitespace or custom symbols from one or both ends.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text to trim."))
                    .Param(V4Text.ActionTextProcessingTypeV4.WhatToTrim, p => p.OfKind(Model.ParameterKind.Enum).Required().Values<V4Text.TrimTypeV4>().Description("Trim whitespace or custom symbols."))
                    .Param(V4Text.ActionTextProcessingTypeV4.TrimPosition, p => p.OfKind(Model.ParameterKind.Enum).Required().Values<V4Text.TrimPositionV4>().Description("Trim from the beginning, end, or both."))
                    .Param(V4Text.ActionTextProcessingTypeV4.CustomSymbols_string, p => p.OfKind(Model.ParameterKind.String).RequiredWhen(V4Text.ActionTextProcessingTypeV4.WhatToTrim, V4Text.TrimTypeV4.CustomSymbols).Description("Symbols to trim (when WhatToTrim=CustomSymbols).").Example("\".,;\""))
                    .Result("OutputVariable", "Variable for the trimmed text."));
        }

        /// <summary>
        /// Declares the URL-encode variant, where only Text is required. Per its description,
        /// IfEncodeInsertingVariablesText limits encoding to substituted variable values.
        /// Encoding_e names the character encoding, with 'UTF-8' as the example.
        /// </summary>
        private static void BuildUrlEncode(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.urlEncode,
                "URL-encode text (percent-encode reserved characters).",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text to encode."))
                    .Param(V4Text.ActionTextProcessingTypeV4.IfEncodeInsertingVariablesText, p => p.OfKind(Model.ParameterKind.Bool).Values("true", "false").Description("If true, encode only the substituted variable values, not the surrounding literal."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Encoding_e, p => p.OfKind(Model.ParameterKind.String).Description("Character encoding for byte-level escaping (e.g. 'UTF-8').").Example("UTF-8"))
                    .Result("OutputVariable", "Variable for the encoded result."));
        }

        /// <summary>
        /// Declares the URL-decode variant, mirroring BuildUrlEncode without the variable-only
        /// switch: Text is required and Encoding_e is optional.
        /// </summary>
        private static void BuildUrlDecode(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.urlDecode,
                "URL-decode text.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text to decode."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Encoding_e, p => p.OfKind(Model.ParameterKind.String).Description("Character encoding (e.g. 'UTF-8')."))
                    .Result("OutputVariable", "Variable for the decoded result."));
        }

        /// <summary>
        /// Declares the escape variant, which takes only the required Text and writes one
        /// OutputVariable.
        /// </summary>
        private static void BuildEscape(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.escape,
                "Process escape sequences in the text (e.g. \\n → newline, \\t → tab).",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text containing escape sequences."))
                    .Result("OutputVariable", "Variable for the processed result."));
        }

        /// <summary>
        /// Declares the spintax variant. IsAdvanced_b is an optional boolean that, per its
        /// description, switches on nested groups and weighted variants.
        /// </summary>
        private static void BuildSpintax(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.spintax,
                "Resolve a spintax {a|b|c} pattern to a single random variant.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Spintax text to process."))
                    .Param(V4Text.ActionTextProcessingTypeV4.IsAdvanced_b, p => p.OfKind(Model.ParameterKind.Bool).Values("true", "false").Description("If true, use extended spintax (nested groups, weighted variants)."))
                    .Result("OutputVariable", "Variable for the resolved text."));
        }

        /// <summary>
        /// Declares the split variant. Splits_strings holds splitter definitions, one per output
        /// variable, so the number of definitions is meant to match the OutputVariables result.
        /// AllowEmptyParts_b is optional and decides whether empty parts may appear in the output.
        /// </summary>
        private static void BuildSplit(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.split,
                "Split text into multiple variables by delimiter definitions.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text to split."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Splits_strings, p => p.OfKind(Model.ParameterKind.String).Required().Description("Splitter definitions; one per output variable."))
                    .Param(V4Text.ActionTextProcessingTypeV4.AllowEmptyParts_b, p => p.OfKind(Model.ParameterKind.Bool).Values("true", "false").Description("If true, allow empty parts in the output."))
                    .Result("OutputVariables", "Variables to receive split parts."));
        }

        /// <summary>
        /// Declares the toChar variant, whose single Text parameter carries either one character or
        /// a numeric code. No parameter here selects the direction of conversion.
        /// </summary>
        private static void BuildToChar(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.toChar,
                "Convert a character to its numeric code, or a numeric code back to a character.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Single character or numeric code."))
                    .Result("OutputVariable", "Variable for the conversion result."));
        }

        private static void BuildSubstring(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.substring,
                "Extract a substring by character index range.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Source text."))
                    .Param(V4Text.ActionTextProcessingTypeV4.I_int32, p => p.OfKind(Model.ParameterKind.Int).Required().Description("Start index (0-based).").Example("0"))
                    .Param(V4Text.ActionTextProcessingTypeV4.L_int32, p => p.OfKind(Model.ParameterKind.Int).Required().Description("End index (exclusive). Set explicitly even if you mean end-of-string.").Example("10"))
                    .Result("OutputVariable", "Variable for the extracted substring."));
        }

        /// <summary>
        /// Declares the transliteration variant, which takes only Text; no parameter selects the
        /// direction between Cyrillic and Latin.
        /// </summary>
        private static void BuildTransliteration(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.transliteration,
                "Transliterate Cyrillic ↔ Latin.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text to transliterate."))
                    .Result("OutputVariable", "Variable for the transliterated text."));
        }

        /// <summary>
        /// Declares the translate variant, in which Service, Source and Target are all required
        /// strings. Source stays required even though some providers can detect the language,
        /// because its description records that the engine rejects an empty value. The proxy flag
        /// and AuthParameters are optional.
        /// </summary>
        private static void BuildTranslate(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.translate,
                "Translate text between languages via an external translation service.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text to translate."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Service, p => p.OfKind(Model.ParameterKind.String).Required().Description("Translation service name."))
                    .Param(V4Text.ActionTextProcessingTypeV4.Source, p => p.OfKind(Model.ParameterKind.String).Required().Description("Source language code. Required by the engine — empty value triggers a 'source language not set' validation error in ProjectMaker even though providers like Google support auto-detect; pass an explicit code.").Example("en"))
                    .Param(V4Text.ActionTextProcessingTypeV4.Target, p => p.OfKind(Model.ParameterKind.String).Required().Description("Target language code.").Example("ru"))
                    .Param(V4Text.ActionTextProcessingTypeV4.UseProjectProxySettings_b, p => p.OfKind(Model.ParameterKind.Bool).Values("true", "false").Description("Use the project proxy for the translation request."))
                    .Param(V4Text.ActionTextProcessingTypeV4.AuthParameters, p => p.OfKind(Model.ParameterKind.String).Description("Additional service-specific parameters."))
                    .Result("OutputVariable", "Variable for the translated text."));
        }

        /// <summary>
        /// Declares the prepareToJS variant, which escapes the required Text for use inside a
        /// JavaScript string literal and writes one OutputVariable.
        /// </summary>
        private static void BuildPrepareToJs(ActionTypeBuilder a)
        {
            a.Variant(V4Text.TextProcessingActionTypeV4.prepareToJS,
                "Escape text so it can be safely embedded in a JavaScript string literal.",
                v => v
                    .Param(V4Text.ActionTextProcessingTypeV4.Text_string, p => p.OfKind(Model.ParameterKind.String).Required().Description("Text to escape."))
                    .Result("OutputVariable", "Variable for the escaped result."));
        }
    }
}
