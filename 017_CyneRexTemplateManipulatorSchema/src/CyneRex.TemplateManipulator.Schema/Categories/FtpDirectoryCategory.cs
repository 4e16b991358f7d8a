/*
 * Declares the schema for a category of directory actions run over a named FTP connection, giving
 * each action's parameters with their kind, whether they are required, their allowed values and a
 * description. Build chains Category.Define with one Action registration per action type, each
 * paired with a static builder method that takes an ActionTypeBuilder. Each builder method
 * declares a single variant and calls AddCommon first, so the connection and path-type parameters
 * are declared before the variant's own. Nothing is cached: every Build call runs the whole chain
 * again and holds no shared state.
 */
using System;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.FileTransferProtocol;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// FTP directory actions — Download / Upload / Remove / Rename / Get files, all
    /// share the connection-name + path-type parameter pair.
    /// </summary>
    public static class FtpDirectoryCategory
    {
        /// <summary>
        /// Each registration names the action type, a short label and the builder method for that
        /// type; the enum value passed to Action is the same one its builder passes to Variant, so
        /// the two stay paired.
        /// </summary>
        public static ActionCategory Build() =>
            Category.Define(ActionAvailableTypeV4.FtpDirectory)
                .Title("FTP directory")
                .Summary("Directory operations on a configured FTP/FTPS/SFTP connection: "
                       + "download / upload / delete / rename directories, list files.")
                .Action<FtpDirectoryActionTypeV4>(FtpDirectoryActionTypeV4.FtpDirectoryDownload,   "Download — download a directory from FTP.",            BuildDownload)
                .Action<FtpDirectoryActionTypeV4>(FtpDirectoryActionTypeV4.FtpDirectoryUpload,     "Upload — upload a directory to FTP.",                  BuildUpload)
                .Action<FtpDirectoryActionTypeV4>(FtpDirectoryActionTypeV4.FtpDirectoryRemove,     "Remove — delete a directory on the FTP server.",       BuildRemove)
                .Action<FtpDirectoryActionTypeV4>(FtpDirectoryActionTypeV4.FtpDirectoryRename,     "Rename — rename a directory on the FTP server.",       BuildRename)
                .Action<FtpDirectoryActionTypeV4>(FtpDirectoryActionTypeV4.FtpDirectoryGetFiles,   "Get files — list files in a remote directory.",         BuildGetFiles)
                .Build();

        /// <summary>
        /// Shared params present on every variant in this category: connection name
        /// + path interpretation.
        /// </summary>
        private static void AddCommon(VariantBuilder v)
        {
            // The connection is a plain required string naming a configured connection; nothing
            // here checks that such a connection exists.
            v.Param(ActionFtpDirectoryParametersTypeV4.FtpConnection, p => p.OfKind(ParameterKind.String).Required()
                .Description("Configured FTP connection name."));
            // PathType has no Required call, unlike the connection, and its allowed values are
            // limited to the two listed names.
            v.Param(ActionFtpDirectoryParametersTypeV4.PathType, p => p.OfKind(ParameterKind.Enum)
                .Values("Absolute", "Relative")
                .Description("Path interpretation. Parsed as "
                           + "CyneRex.InterfacesLibrary.Enums.Ftp.FtpPathType."));
        }

        /// <summary>
        /// In this category, remote paths are declared as String and local paths as FilePath, so
        /// the kinds show which side of the transfer each path is on.
        /// </summary>
        private static void BuildDownload(ActionTypeBuilder a) => a.Variant(
            FtpDirectoryActionTypeV4.FtpDirectoryDownload,
            "Download a directory from FTP.",
            v =>
            {
                AddCommon(v);
                v.Param(ActionFtpDirectoryParametersTypeV4.SourcePath, p => p.OfKind(ParameterKind.String).Required()
                    .Description("Remote directory path."));
                // Download reads from the server and writes locally, so the destination is the
                // FilePath-kind parameter here.
                v.Param(ActionFtpDirectoryParametersTypeV4.DestinationPath, p => p.OfKind(ParameterKind.FilePath).Required()
                    .Description("Local destination directory."));
                // The subdirectory flags have no Required call and are declared as Bool with the
                // literal values "true" and "false".
                v.Param(ActionFtpDirectoryParametersTypeV4.IncludeSubdirectories, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, also download subdirectories."));
            });

        private static void BuildUpload(ActionTypeBuilder a) => a.Variant(
            FtpDirectoryActionTypeV4.FtpDirectoryUpload,
            "Upload a directory to FTP.",
            v =>
            {
                AddCommon(v);
                // Upload reverses Download: the local source is FilePath and the remote
                // destination is String.
                v.Param(ActionFtpDirectoryParametersTypeV4.SourcePath, p => p.OfKind(ParameterKind.FilePath).Required()
                    .Description("Local source directory."));
                v.Param(ActionFtpDirectoryParametersTypeV4.DestinationPath, p => p.OfKind(ParameterKind.String).Required()
                    .Description("Remote destination directory."));
                v.Param(ActionFtpDirectoryParametersTypeV4.IncludeSubdirectories, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, also upload subdirectories."));
            });

        private static void BuildRemove(ActionTypeBuilder a) => a.Variant(
            FtpDirectoryActionTypeV4.FtpDirectoryRemove,
            "Delete a directory on the FTP server.",
            v =>
            {
                AddCommon(v);
                // Remove takes only the common pair plus the remote path, with no destination or
                // recursion flag.
                v.Param(ActionFtpDirectoryParametersTypeV4.SourcePath, p => p.OfKind(ParameterKind.String).Required()
                    .Description("Remote directory path."));
            });

        private static void BuildRename(ActionTypeBuilder a) => a.Variant(
            FtpDirectoryActionTypeV4.FtpDirectoryRename,
            "Rename a directory on the FTP server.",
            v =>
            {
                AddCommon(v);
                v.Param(ActionFtpDirectoryParametersTypeV4.SourcePath, p => p.OfKind(ParameterKind.String).Required()
                    .Description("Remote directory path."));
                // NewName is described as a bare name rather than a path, so the directory is
                // renamed in place under its current parent instead of being moved.
                v.Param(ActionFtpDirectoryParametersTypeV4.NewName, p => p.OfKind(ParameterKind.String).Required()
                    .Description("New directory name (not a full path)."));
            });

        private static void BuildGetFiles(ActionTypeBuilder a) => a.Variant(
            FtpDirectoryActionTypeV4.FtpDirectoryGetFiles,
            "List files in a remote directory.",
            v =>
            {
                AddCommon(v);
                v.Param(ActionFtpDirectoryParametersTypeV4.SourcePath, p => p.OfKind(ParameterKind.String).Required()
                    .Description("Remote directory path."));
                v.Param(ActionFtpDirectoryParametersTypeV4.IncludeSubdirectories, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, recurse into subdirectories."));
                // This flag is separate from IncludeSubdirectories: one controls recursion, this
                // one whether directory entries themselves appear alongside files in the output.
                v.Param(ActionFtpDirectoryParametersTypeV4.IncludeDirectoryEntriesInResult, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, also include subdirectory entries in the result."));
                // GetFiles is the only variant here that declares a result; the listed entries go
                // to a required result named "OutputList".
                v.Result("OutputList", r => r.Required().Description("List to receive the file / directory entries."));
            });
    }
}
