/*
 * Defines the schema for the Directory action category. Build starts a chain from Category.Define
 * with ActionAvailableTypeV4.Directory, sets a title and summary, and registers eight
 * DirectoryActionTypeV4 actions before Build returns an ActionCategory. Each registration pairs an
 * enum value and a short label with a private method that receives an ActionTypeBuilder. That
 * method adds one variant under the same enum value, with parameters keyed by
 * ActionDirectoryParametersTypeV4. Listing and picking actions also declare a named result slot,
 * and no state is kept between Build calls.
 */
using System;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Directory;

namespace CyneRex.TemplateManipulator.Schema.Categories;

/// <summary>ActionCategory <c>Directory</c> — filesystem ops on directories.</summary>
public static class DirectoryCategory
{
    /// <summary>
    /// Actions are registered here in a different order from the builder methods below. The
    /// GetFilePath value is paired with BuildGetFile, so check that pairing when renaming either
    /// side. The chain has to end in Build to produce the ActionCategory.
    /// </summary>
    public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.Directory)
        .Title("Directory")
        .Summary("Filesystem operations on directories: create, copy, move, delete, list files / subdirectories.")

        .Action<DirectoryActionTypeV4>(DirectoryActionTypeV4.Create,
            "Create — create a directory.", BuildCreate)

        .Action<DirectoryActionTypeV4>(DirectoryActionTypeV4.Copy,
            "Copy — copy a directory.", BuildCopy)

        .Action<DirectoryActionTypeV4>(DirectoryActionTypeV4.Move,
            "Move — move a directory to a new location.", BuildMove)

        .Action<DirectoryActionTypeV4>(DirectoryActionTypeV4.Delete,
            "Delete — delete a directory.", BuildDelete)

        .Action<DirectoryActionTypeV4>(DirectoryActionTypeV4.GetFiles,
            "Get files — list files in a directory.", BuildGetFiles)

        .Action<DirectoryActionTypeV4>(DirectoryActionTypeV4.GetDirectories,
            "Get directories — list subdirectories.", BuildGetDirectories)

        .Action<DirectoryActionTypeV4>(DirectoryActionTypeV4.GetFilePath,
            "Get file — pick one file path from a directory (filtered, sorted, by index).", BuildGetFile)

        .Action<DirectoryActionTypeV4>(DirectoryActionTypeV4.CheckDirectory,
            "Check directory — verify a directory exists, optionally with timeout.", BuildCheckDirectory)

        .Build();

    /// <summary>
    /// The only input is a required FilePath named SourceDirectory. All eight variants in this
    /// class declare that same key with the same kind and requiredness.
    /// </summary>
    private static void BuildCreate(ActionTypeBuilder a) => a.Variant(DirectoryActionTypeV4.Create,
        "Create a directory (and intermediate directories if needed).",
        v => v.Param(ActionDirectoryParametersTypeV4.SourceDirectory, p => p
            .OfKind(ParameterKind.FilePath).Required()
            .Description("Directory path to create.")));

    /// <summary>
    /// Copy and Move declare the same two required FilePath parameters in the same order,
    /// SourceDirectory then DestinationDirectory. Only the enum value and the text differ, so an
    /// edit to one parameter list must be repeated in the other to keep them matching.
    /// </summary>
    private static void BuildCopy(ActionTypeBuilder a) => a.Variant(DirectoryActionTypeV4.Copy,
        "Copy a directory and its contents.",
        v => v.Param(ActionDirectoryParametersTypeV4.SourceDirectory, p => p
                .OfKind(ParameterKind.FilePath).Required()
                .Description("Source directory."))
              .Param(ActionDirectoryParametersTypeV4.DestinationDirectory, p => p
                .OfKind(ParameterKind.FilePath).Required()
                .Description("Destination directory.")));

    /// <summary>
    /// The parameter pair is identical to Copy's, so nothing in the schema tells a rename from a
    /// move; that rests only on the paths supplied.
    /// </summary>
    private static void BuildMove(ActionTypeBuilder a) => a.Variant(DirectoryActionTypeV4.Move,
        "Move (rename) a directory.",
        v => v.Param(ActionDirectoryParametersTypeV4.SourceDirectory, p => p
                .OfKind(ParameterKind.FilePath).Required()
                .Description("Source directory."))
              .Param(ActionDirectoryParametersTypeV4.DestinationDirectory, p => p
                .OfKind(ParameterKind.FilePath).Required()
                .Description("Destination directory.")));

    // -- Get file (single picked path) ---------------------------------------

    private static void BuildGetFile(ActionTypeBuilder a) => a.Variant(DirectoryActionTypeV4.GetFilePath,
        "Pick one file path from the directory (filtered, optionally sorted, by 0-based index).",
        v => v
            .Param(ActionDirectoryParametersTypeV4.SourceDirectory, p => p
                .OfKind(ParameterKind.FilePath).Required()
                .Description("Directory to scan."))
            .Param(ActionDirectoryParametersTypeV4.ScanSubfolders, p => p
                .OfKind(ParameterKind.Bool).Required()
                .Values("true", "false")
                .Description("If true, recurse into subdirectories."))
            .Param(ActionDirectoryParametersTypeV4.SearchMask, p => p
                .OfKind(ParameterKind.String)
                .Description("File-mask filter, e.g. '*.txt'.")
                .Example("*.txt"))
            .Param(ActionDirectoryParametersTypeV4.SortByPath, p => p
                .OfKind(ParameterKind.Bool).Required()
                .Values("true", "false")
                .Description("If true, sort the matched files before picking."))
            .Param(ActionDirectoryParametersTypeV4.Index, p => p
                .OfKind(ParameterKind.Int).Required()
                .Description("0-based index of the file to pick. Empty = random."))
            .Result("OutputVariable", r => r
                .Required()
                .Description("Variable to receive the picked file path.")));

    /// <summary>
    /// Uses the same single-parameter shape as Create. The summary says the contents are deleted
    /// along with the directory, and no further parameter in the schema changes that.
    /// </summary>
    private static void BuildDelete(ActionTypeBuilder a) => a.Variant(DirectoryActionTypeV4.Delete,
        "Delete a directory and its contents.",
        v => v.Param(ActionDirectoryParametersTypeV4.SourceDirectory, p => p
            .OfKind(ParameterKind.FilePath).Required()
            .Description("Directory path to delete.")));

    /// <summary>
    /// The scan parameters are the picker's, without SortByPath and Index. ScanSubfolders is a
    /// required Bool restricted to the strings "true" and "false". SearchMask is optional, with
    /// "*.txt" as its example. The result is named OutputList, while the single-path picker names
    /// its result OutputVariable.
    /// </summary>
    private static void BuildGetFiles(ActionTypeBuilder a) => a.Variant(DirectoryActionTypeV4.GetFiles,
        "Get a list of files in the directory.",
        v => v
            .Param(ActionDirectoryParametersTypeV4.SourceDirectory, p => p
                .OfKind(ParameterKind.FilePath).Required()
                .Description("Directory path."))
            .Param(ActionDirectoryParametersTypeV4.ScanSubfolders, p => p
                .OfKind(ParameterKind.Bool).Required()
                .Values("true", "false")
                .Description("If true, recurse into subdirectories."))
            .Param(ActionDirectoryParametersTypeV4.SearchMask, p => p
                .OfKind(ParameterKind.String)
                .Description("File-mask filter, e.g. '*.txt'.")
                .Example("*.txt"))
            .Result("OutputList", r => r
                .Required()
                .Description("List to receive the file list.")));

    /// <summary>
    /// Matches BuildGetFiles parameter for parameter and reuses the OutputList result name. Here
    /// SearchMask is described as a directory-name filter and has no example value.
    /// </summary>
    private static void BuildGetDirectories(ActionTypeBuilder a) => a.Variant(DirectoryActionTypeV4.GetDirectories,
        "Get a list of subdirectories.",
        v => v
            .Param(ActionDirectoryParametersTypeV4.SourceDirectory, p => p
                .OfKind(ParameterKind.FilePath).Required()
                .Description("Directory path."))
            .Param(ActionDirectoryParametersTypeV4.ScanSubfolders, p => p
                .OfKind(ParameterKind.Bool).Required()
                .Values("true", "false")
                .Description("If true, recurse into subdirectories."))
            .Param(ActionDirectoryParametersTypeV4.SearchMask, p => p
                .OfKind(ParameterKind.String)
                .Description("Directory-name filter."))
            .Result("OutputList", r => r
                .Required()
                .Description("List to receive the directory list.")));

    /// <summary>
    /// WaitDirectory is optional. DirectoryTimeOut is tied through RequiredWhen to WaitDirectory
    /// holding "true", one of the two strings WaitDirectory allows. With WaitDirectory set to
    /// "true", a millisecond value such as 5000 is expected. With "false" or no WaitDirectory,
    /// DirectoryTimeOut stays optional.
    /// </summary>
    private static void BuildCheckDirectory(ActionTypeBuilder a) => a.Variant(DirectoryActionTypeV4.CheckDirectory,
        "Check whether a directory exists, optionally waiting for it to appear.",
        v => v
            .Param(ActionDirectoryParametersTypeV4.SourceDirectory, p => p
                .OfKind(ParameterKind.FilePath).Required()
                .Description("Directory path to check."))
            .Param(ActionDirectoryParametersTypeV4.WaitDirectory, p => p
                .OfKind(ParameterKind.Bool)
                .Values("true", "false")
                .Description("Enable wait-for-directory behaviour."))
            .Param(ActionDirectoryParametersTypeV4.DirectoryTimeOut, p => p
                .OfKind(ParameterKind.Int)
                .RequiredWhen(ActionDirectoryParametersTypeV4.WaitDirectory, "true")
                .Description("Timeout in milliseconds.")));
}
