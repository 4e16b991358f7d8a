/*
 * Builds the schema for the List category of template actions. Build chains Category.Define with
 * thirteen Action registrations. Each registration pairs a ListActionTypeV4 value and a one-line
 * summary with one of the Build* methods below, and the chain ends in Build to produce the
 * ActionCategory. Each Build* method receives an ActionTypeBuilder and declares one variant under
 * the same action value. A variant lists each parameter's kind, its Required or RequiredWhen rule,
 * its allowed values and its description, plus a named result where the action yields one. The
 * only shared value is ListSplitterMacroDoc, which is appended to the separator descriptions of
 * Join and SaveToFile.
 */
using System;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.List;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// Hand-curated schema for the List operations category.
    /// </summary>
    public static class ListCategory
    {
        /// <summary>
        /// Shared help text for separator parameters. The source's '\\n' is an escaped backslash,
        /// so the resulting text shows a backslash followed by n rather than a real line break.
        /// Editing this constant changes the JoinType descriptions of both Join and SaveToFile.
        /// </summary>
        private const string ListSplitterMacroDoc =
            "Use '{-String.Enter-}' for newline, '{-String.Space-}' for space, or any literal text otherwise. " +
            "Do NOT pass a raw '\\n' character.";

        /// <summary>
        /// Each Action call passes its builder as a method group with the ListActionTypeV4 type
        /// argument spelled out. Adding an action therefore means adding an entry to this chain and
        /// a matching Build* method below.
        /// </summary>
        public static ActionCategory Build()
        {
            // Define is keyed on ActionAvailableTypeV4.List, and Title and Summary add readable
            // text. The closing Build() turns the accumulated chain into the returned
            // ActionCategory.
            return Category.Define(ActionAvailableTypeV4.List)
               .Title("List")
               .Summary("Operations on project list variables: add/get/delete items, count, sort, shuffle, deduplicate, save and bind to file.")

               .Action<ListActionTypeV4>(ListActionTypeV4.Add, "Add — append a single item to a list.", BuildAdd)
               .Action<ListActionTypeV4>(ListActionTypeV4.AddText, "Add multi-line text — split text by lines and add to a list.", BuildAddText)
               .Action<ListActionTypeV4>(ListActionTypeV4.AddFromList, "Add from another list — copy items from one list into another.", BuildAddFromList)
               .Action<ListActionTypeV4>(ListActionTypeV4.GetString, "Get string — retrieve a string from a list (optionally deleting it).", BuildGetString)
               .Action<ListActionTypeV4>(ListActionTypeV4.Count, "Count — count list items, optionally filtered by a pattern.", BuildCount)
               .Action<ListActionTypeV4>(ListActionTypeV4.Delete, "Delete — remove items from a list.", BuildDelete)
               .Action<ListActionTypeV4>(ListActionTypeV4.RemoveDuplicates, "Remove duplicates — keep only unique items.", BuildRemoveDuplicates)
               .Action<ListActionTypeV4>(ListActionTypeV4.Sort, "Sort — sort items alphabetically or numerically.", BuildSort)
               .Action<ListActionTypeV4>(ListActionTypeV4.Shuffle, "Shuffle — randomise item order.", BuildShuffle)
               .Action<ListActionTypeV4>(ListActionTypeV4.Join, "Join — concatenate list items into a single string.", BuildJoin)
               .Action<ListActionTypeV4>(ListActionTypeV4.SaveToFile, "Save to file — write list items to a file.", BuildSaveToFile)
               .Action<ListActionTypeV4>(ListActionTypeV4.BindToFile, "Bind to file — keep list synced with a file on disk.", BuildBindToFile)
               .Action<ListActionTypeV4>(ListActionTypeV4.SelectRange, "Select range — pick a contiguous range of items.", BuildSelectRange)
               .Build();
        }

        // -----------------------------------------------------------------
        // Per-action variant builders.
        // -----------------------------------------------------------------

        static void BuildAdd(ActionTypeBuilder a)
        {
            // All three parameters are required. AddType here also offers "Random", while AddText
            // and AddFromList offer only "Beginning" and "End". The AddText key holds the item to
            // insert; GetString reuses the same key as a text filter.
            a.Variant(ListActionTypeV4.Add, "Append a single item to a list.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("Target list variable name."))
                .Param(ActionListParametersTypeV4.AddType, p => p
                    .OfKind(ParameterKind.Enum)
                    .Required()
                    .Values("Beginning", "End", "Random")
                    .Description("Where to insert the item."))
                .Param(ActionListParametersTypeV4.AddText, p => p
                    .OfKind(ParameterKind.String)
                    .Required()
                    .Description("Text to add.")));
        }

        /// <summary>
        /// Splits text into lines; it uses the Text key for the input, not the AddText key that Add
        /// uses.
        /// </summary>
        static void BuildAddText(ActionTypeBuilder a)
        {
            // SkipEmpty has no Required call, so it may be left out. Boolean parameters in this
            // file list their allowed values as the strings "true" and "false" rather than as a
            // typed value.
            a.Variant(ListActionTypeV4.AddText, "Split a multi-line text and add each line as an item.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("Target list variable name."))
                .Param(ActionListParametersTypeV4.AddType, p => p
                    .OfKind(ParameterKind.Enum)
                    .Required()
                    .Values("Beginning", "End")
                    .Description("Where to insert the lines."))
                .Param(ActionListParametersTypeV4.Text, p => p
                    .OfKind(ParameterKind.String)
                    .Required()
                    .Description("Multi-line text. Each line becomes an item."))
                .Param(ActionListParametersTypeV4.SkipEmpty, p => p
                    .OfKind(ParameterKind.Bool)
                    .Values("true", "false")
                    .Description("If true, skip empty lines.")));
        }

        /// <summary>
        /// Two parameters share the ListName kind: Name is the destination and ListName2 is the
        /// source.
        /// </summary>
        static void BuildAddFromList(ActionTypeBuilder a)
        {
            // AddType is limited to "Beginning" and "End", the same as AddText.
            a.Variant(ListActionTypeV4.AddFromList, "Copy items from another list into the target list.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("Target list variable name."))
                .Param(ActionListParametersTypeV4.AddType, p => p
                    .OfKind(ParameterKind.Enum)
                    .Required()
                    .Values("Beginning", "End")
                    .Description("Where to insert."))
                .Param(ActionListParametersTypeV4.ListName2, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("Source list variable name.")));
        }

        /// <summary>
        /// Reads one item, optionally narrowed by a content filter and optionally removed
        /// afterwards.
        /// </summary>
        static void BuildGetString(ActionTypeBuilder a)
        {
            // GroupBy takes its allowed values from the ListGetRowType enum through Values<T>().
            // Regex becomes required only for Regex or NotRegex, and AddText only for Contains,
            // NotContains or Pattern. For example, GroupBy=Contains makes AddText required and
            // leaves Regex optional. With any other GroupBy value, or none, neither rule applies.
            // The retrieved string goes to the OutputVariable result.
            a.Variant(ListActionTypeV4.GetString, "Retrieve a string from the list, optionally filtered and optionally deleted after read.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("List variable name."))
                .Param(ActionListParametersTypeV4.Range, p => p
                    .OfKind(ParameterKind.Enum)
                    .Required()
                    .Values("First", "Last", "Random", "Number")
                    .Description("Which item to take."))
                .Param(ActionListParametersTypeV4.DeleteRecord, p => p
                    .OfKind(ParameterKind.Bool)
                    .Values("true", "false")
                    .Description("If true, remove the item after retrieving it."))
                .Param(ActionListParametersTypeV4.GroupBy, p => p
                    .OfKind(ParameterKind.Enum)
                    .Values<ListGetRowType>()
                    .Description("Optional content filter applied before selection."))
                .Param(ActionListParametersTypeV4.Regex, p => p
                    .OfKind(ParameterKind.Regex)
                    .RequiredWhen(ActionListParametersTypeV4.GroupBy,
                        ListGetRowType.Regex,
                        ListGetRowType.NotRegex)
                    .Description("Regex filter (when GetRowType=Regex/NotRegex)."))
                .Param(ActionListParametersTypeV4.AddText, p => p
                    .OfKind(ParameterKind.String)
                    .RequiredWhen(ActionListParametersTypeV4.GroupBy,
                        ListGetRowType.Contains,
                        ListGetRowType.NotContains,
                        ListGetRowType.Pattern)
                    .Description("Text filter (when GetRowType=Contains/NotContains/Pattern)."))
                .Result("OutputVariable", "Variable to store the retrieved string."));
        }

        /// <summary>
        /// Counts list items, with the filter mode drawn from ListCountTypeV4.
        /// </summary>
        static void BuildCount(ActionTypeBuilder a)
        {
            // CountType is required, but CountText has neither Required nor RequiredWhen, so no
            // schema rule ties the filter text to the chosen CountType.
            a.Variant(ListActionTypeV4.Count, "Count items in a list, optionally filtered.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("List variable name."))
                .Param(ActionListParametersTypeV4.CountType, p => p
                    .OfKind(ParameterKind.Enum)
                    .Required()
                    .Values<ListCountTypeV4>()
                    .Description("Filter type."))
                .Param(ActionListParametersTypeV4.CountText, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Optional filter text or pattern."))
                .Result("OutputVariable", "Variable to store the count."));
        }

        /// <summary>
        /// Removes items, selected by position or by a pattern filter.
        /// </summary>
        static void BuildDelete(ActionTypeBuilder a)
        {
            // Range uses its own string list ("All", "First", "Last", "ByRegex"), which differs
            // from GetString's Range values. Because these are plain strings, RequiredWhen
            // receives the string "ByRegex", whereas GetString passes ListGetRowType members.
            // DeleteType is optional and is described only for the ByRegex case.
            a.Variant(ListActionTypeV4.Delete, "Delete items from a list.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("List variable name."))
                .Param(ActionListParametersTypeV4.Range, p => p
                    .OfKind(ParameterKind.Enum)
                    .Required()
                    .Values("All", "First", "Last", "ByRegex")
                    .Description("Which items to delete."))
                .Param(ActionListParametersTypeV4.DeleteType, p => p
                    .OfKind(ParameterKind.Enum)
                    .Values<ListDeleteTypeV4>()
                    .Description("Filter type when Range=ByRegex."))
                .Param(ActionListParametersTypeV4.Regex, p => p
                    .OfKind(ParameterKind.Regex)
                    .RequiredWhen(ActionListParametersTypeV4.Range, "ByRegex")
                    .Description("Pattern for the filter (when Range=ByRegex).")));
        }

        /// <summary>
        /// Takes only the list name and declares no result; the list itself is the thing changed.
        /// </summary>
        static void BuildRemoveDuplicates(ActionTypeBuilder a)
        {
            // Name is the only parameter, so the variant needs nothing beyond the target list.
            a.Variant(ListActionTypeV4.RemoveDuplicates, "Keep only the first occurrence of each value.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("List variable name.")));
        }

        /// <summary>
        /// Sorts in place, with both the direction and the comparison mode required.
        /// </summary>
        static void BuildSort(ActionTypeBuilder a)
        {
            // "Acs" is kept exactly as written, since the description marks it as the legacy
            // spelling of ascending. NumericSort is an Enum with two string values, not a Bool,
            // even though its name reads like a flag.
            a.Variant(ListActionTypeV4.Sort, "Sort the list in place.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("List variable name."))
                .Param(ActionListParametersTypeV4.SortType, p => p
                    .OfKind(ParameterKind.Enum)
                    .Required()
                    .Values("Acs", "Desc")
                    .Description("Sort order. 'Acs' is ascending (legacy spelling)."))
                .Param(ActionListParametersTypeV4.NumericSort, p => p
                    .OfKind(ParameterKind.Enum)
                    .Required()
                    .Values("Alphabetic", "Numeric")
                    .Description("Comparison type.")));
        }

        /// <summary>
        /// Like RemoveDuplicates, it takes only the list name and declares no result.
        /// </summary>
        static void BuildShuffle(ActionTypeBuilder a)
        {
            // Shuffling needs no options, so the variant declares the Name parameter alone.
            a.Variant(ListActionTypeV4.Shuffle, "Randomly shuffle the items in the list.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("List variable name.")));
        }

        /// <summary>
        /// Joins the items into one string placed in OutputVariable.
        /// </summary>
        static void BuildJoin(ActionTypeBuilder a)
        {
            // JoinType is a free String despite its name, and the "," example shows a literal
            // separator. Its description appends ListSplitterMacroDoc, so the macro guidance stays
            // identical to SaveToFile's.
            a.Variant(ListActionTypeV4.Join, "Concatenate list items into a single string with a separator.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("List variable name."))
                .Param(ActionListParametersTypeV4.JoinType, p => p
                    .OfKind(ParameterKind.String)
                    .Required()
                    .Description("Separator placed between items. " + ListSplitterMacroDoc)
                    .Example(","))
                .Result("OutputVariable", "Variable for the joined string."));
        }

        /// <summary>
        /// Writes the items to a path given as a FilePath-kind parameter.
        /// </summary>
        static void BuildSaveToFile(ActionTypeBuilder a)
        {
            // It reuses the JoinType key as the line separator, with the {-String.Enter-} macro as
            // the example value instead of a literal comma. AppendToFile is optional; its
            // description says a false value overwrites the file.
            a.Variant(ListActionTypeV4.SaveToFile, "Write the list items to a text file.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("List variable name."))
                .Param(ActionListParametersTypeV4.FileName, p => p
                    .OfKind(ParameterKind.FilePath)
                    .Required()
                    .Description("Destination file path."))
                .Param(ActionListParametersTypeV4.JoinType, p => p
                    .OfKind(ParameterKind.String)
                    .Required()
                    .Description("Line separator. " + ListSplitterMacroDoc)
                    .Example("{-String.Enter-}"))
                .Param(ActionListParametersTypeV4.AppendToFile, p => p
                    .OfKind(ParameterKind.Bool)
                    .Values("true", "false")
                    .Description("If true, append to the file; otherwise overwrite.")));
        }

        /// <summary>
        /// Declares no result; the file path and the optional CreateFileIfNoExist flag are the
        /// whole configuration beyond the list name.
        /// </summary>
        static void BuildBindToFile(ActionTypeBuilder a)
        {
            // FileName has the FilePath kind as in SaveToFile, but there is no separator parameter
            // here.
            a.Variant(ListActionTypeV4.BindToFile, "Bind the list to a file so changes are persisted on disk.", v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("List variable name."))
                .Param(ActionListParametersTypeV4.FileName, p => p
                    .OfKind(ParameterKind.FilePath)
                    .Required()
                    .Description("File to bind."))
                .Param(ActionListParametersTypeV4.CreateFileIfNoExist, p => p
                    .OfKind(ParameterKind.Bool)
                    .Values("true", "false")
                    .Description("If true, create the file if it does not exist.")));
        }

        /// <summary>
        /// Copies a slice of the list into a new list, returned as OutputList rather than the
        /// OutputVariable used by GetString, Count and Join.
        /// </summary>
        static void BuildSelectRange(ActionTypeBuilder a)
        {
            // The parameters are declared in the same order the summary gives as the real array
            // order, with Name standing for "List". Reordering them would make the summary
            // disagree with the declarations. Range is a String here, not an Enum as in GetString
            // and Delete. Its example "0-9" is described as the first ten items, so it is read as
            // zero-based with both ends included: 0 through 9 gives ten indices. DeleteType and
            // Regex carry no RequiredWhen link, so either can be set alone.
            a.Variant(ListActionTypeV4.SelectRange,
                "Select a contiguous range of items from the list, optionally deleting them. " +
                "Real parameter array order: [List, Range, DeleteRecord, ExitFail, DeleteType, Regex].",
                v => v
                .Param(ActionListParametersTypeV4.Name, p => p
                    .OfKind(ParameterKind.ListName)
                    .Required()
                    .Description("Source list variable name."))
                .Param(ActionListParametersTypeV4.Range, p => p
                    .OfKind(ParameterKind.String)
                    .Required()
                    .Description("Range to select, e.g. '0-9' for the first ten items.")
                    .Example("0-9"))
                .Param(ActionListParametersTypeV4.DeleteRecord, p => p
                    .OfKind(ParameterKind.Bool)
                    .Values("true", "false")
                    .Description("If true, remove the selected items from the source list."))
                .Param(ActionListParametersTypeV4.ExitFail, p => p
                    .OfKind(ParameterKind.Bool)
                    .Values("true", "false")
                    .Description("If true, fail the action when the requested range is empty / out of bounds."))
                .Param(ActionListParametersTypeV4.DeleteType, p => p
                    .OfKind(ParameterKind.Enum)
                    .Values<ListDeleteTypeV4>()
                    .Description("Optional filter type."))
                .Param(ActionListParametersTypeV4.Regex, p => p
                    .OfKind(ParameterKind.Regex)
                    .Description("Optional regex filter."))
                .Result("OutputList", "Variable to store the selected items as a new list."));
        }
    }
}
