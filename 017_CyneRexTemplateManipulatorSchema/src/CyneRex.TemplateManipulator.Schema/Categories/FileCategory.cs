/*
 * Defines the schema for the File action category. Build starts a definition for the File action
 * type, sets its title and summary, and registers six single-file actions, each with a label and a
 * callback that adds one variant. Each variant lists its parameters with kind, requiredness and
 * allowed values, and Read also declares a required result variable. Boolean parameters accept
 * only the strings "true" and "false", and the Exists timeout condition compares against that same
 * string "true". Unlike the Emulation category, this chain makes no Targets call.
 */
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.File;
using static CyneRex.TemplateManipulator.Schema.Builder.Category;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// Holds no state; each Build call runs the definition chain again.
    /// </summary>
    public static class FileCategory
    {
        public static ActionCategory Build() => Define(ActionAvailableTypeV4.File)
            .Title("File").Summary("Filesystem operations on a single file: read, write, copy, move, delete, exists check.")
            .Action<FileActionTypeV4>(FileActionTypeV4.Read, "Read — read the contents of a file into a variable.", BuildRead)
            .Action<FileActionTypeV4>(FileActionTypeV4.Write, "Write — write text to a file (overwrite or append).", BuildWrite)
            .Action<FileActionTypeV4>(FileActionTypeV4.Copy, "Copy — copy a file to a new location.", BuildCopy)
            .Action<FileActionTypeV4>(FileActionTypeV4.Move, "Move — move/rename a file.", BuildMove)
            .Action<FileActionTypeV4>(FileActionTypeV4.Delete, "Delete — delete a file.", BuildDelete)
            .Action<FileActionTypeV4>(FileActionTypeV4.Exists, "Exists — check whether a file exists, optionally waiting for it to appear.", BuildExists)
            .Build();

        /// <summary>
        /// Both parameters are required, so a template must say whether to delete the file after
        /// reading it. The contents go to the result named OutputVariable, which is declared with
        /// Result rather than Param.
        /// </summary>
        private static void BuildRead(Builder.ActionTypeBuilder a) => a
            .Variant(FileActionTypeV4.Read, "Read the contents of a file into a variable.", v => v
                .Param(ActionFileParametersTypeV4.SourcePath, p => p.OfKind(ParameterKind.FilePath).Required().Description("Path to the file."))
                .Param(ActionFileParametersTypeV4.DeleteAfterSuccessRead, p => p.OfKind(ParameterKind.Bool).Required().Values("true", "false").Description("If true, delete the file after a successful read."))
                .Result("OutputVariable", r => r.Required().Description("Variable to receive the file contents.")));

        /// <summary>
        /// All four parameters are required. AppendSecondPath chooses append or overwrite.
        /// KeysFromRightBarArgument, per its description, adds Environment.NewLine after the text,
        /// so writing "abc" with both set to true appends "abc" and then a newline.
        /// </summary>
        private static void BuildWrite(Builder.ActionTypeBuilder a) => a
            .Variant(FileActionTypeV4.Write, "Write text to a file. Optionally append instead of overwriting.", v => v
                .Param(ActionFileParametersTypeV4.DestinationPath, p => p.OfKind(ParameterKind.FilePath).Required().Description("Destination file path."))
                .Param(ActionFileParametersTypeV4.InputVariable, p => p.OfKind(ParameterKind.String).Required().Description("Text to write."))
                .Param(ActionFileParametersTypeV4.AppendSecondPath, p => p.OfKind(ParameterKind.Bool).Required().Values("true", "false").Description("If true, append; otherwise overwrite the file."))
                .Param(ActionFileParametersTypeV4.KeysFromRightBarArgument, p => p.OfKind(ParameterKind.Bool).Required().Values("true", "false").Description("If true, append a trailing newline (Environment.NewLine) AFTER the text being written.")));

        /// <summary>
        /// Copy and Move declare the same required source and destination parameters; they differ
        /// only in the action and variant enum value.
        /// </summary>
        private static void BuildCopy(Builder.ActionTypeBuilder a) => a
            .Variant(FileActionTypeV4.Copy, "Copy a file to a new location.", v => v
                .Param(ActionFileParametersTypeV4.SourcePath, p => p.OfKind(ParameterKind.FilePath).Required().Description("Source file path."))
                .Param(ActionFileParametersTypeV4.DestinationPath, p => p.OfKind(ParameterKind.FilePath).Required().Description("Destination file path.")));

        private static void BuildMove(Builder.ActionTypeBuilder a) => a
            .Variant(FileActionTypeV4.Move, "Move (or rename) a file.", v => v
                .Param(ActionFileParametersTypeV4.SourcePath, p => p.OfKind(ParameterKind.FilePath).Required().Description("Source file path."))
                .Param(ActionFileParametersTypeV4.DestinationPath, p => p.OfKind(ParameterKind.FilePath).Required().Description("Destination file path.")));

        /// <summary>
        /// Delete names the file to remove with SourcePath, not DestinationPath.
        /// </summary>
        private static void BuildDelete(Builder.ActionTypeBuilder a) => a
            .Variant(FileActionTypeV4.Delete, "Delete a file.", v => v
                .Param(ActionFileParametersTypeV4.SourcePath, p => p.OfKind(ParameterKind.FilePath).Required().Description("File path to delete.")));

        /// <summary>
        /// WaitTimeoutEnabled is optional. WaitTimeoutMilliseconds becomes required only when
        /// WaitTimeoutEnabled equals the string "true", and 5000 is given as an example value. When
        /// waiting is false or omitted, the timeout may be left out.
        /// </summary>
        private static void BuildExists(Builder.ActionTypeBuilder a) => a
            .Variant(FileActionTypeV4.Exists, "Check whether a file exists, optionally waiting for it to appear within a timeout.", v => v
                .Param(ActionFileParametersTypeV4.SourcePath, p => p.OfKind(ParameterKind.FilePath).Required().Description("File path to check."))
                .Param(ActionFileParametersTypeV4.WaitTimeoutEnabled, p => p.OfKind(ParameterKind.Bool).Values("true", "false").Description("If true, poll until the file appears or timeout expires."))
                .Param(ActionFileParametersTypeV4.WaitTimeoutMilliseconds, p => p.OfKind(ParameterKind.Int).RequiredWhen(ActionFileParametersTypeV4.WaitTimeoutEnabled, "true").Description("Timeout in milliseconds (when WaitTimeoutEnabled=true).").Example("5000")));
    }
}
