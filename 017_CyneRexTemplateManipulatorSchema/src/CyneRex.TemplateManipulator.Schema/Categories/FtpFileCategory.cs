/*
 * Builds the schema for the FTP file action family as an ActionCategory. Build registers six
 * actions, and each is paired with a private callback that adds one variant to its
 * ActionTypeBuilder. Every callback first runs AddCommon on the variant, so all six share the
 * connection-name and path-type parameters. It then adds that action's own required parameters.
 * The class holds no fields, so the only state involved lives in the builders passed through.
 */
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.FileTransferProtocol;

namespace CyneRex.TemplateManipulator.Schema.Categories;

/// <summary>
/// Schema for the FtpFile action family (<c>ActionAvailableTypeV4.FtpFile = 16</c>).
/// </summary>
public static class FtpFileCategory
{
    /// <summary>
    /// Each Action call pairs an FtpFileActionTypeV4 value with its summary text and the callback
    /// that defines its variant; the closing Build call returns the assembled ActionCategory.
    /// </summary>
    public static ActionCategory Build() =>
        Category.Define(ActionAvailableTypeV4.FtpFile)
            .Title("FTP file")
            .Summary("File operations on a configured FTP/FTPS/SFTP connection: download / upload / delete / rename single files or batches.")
            .Action<FtpFileActionTypeV4>(FtpFileActionTypeV4.Download, "Download — download a single file from FTP.", BuildDownload)
            .Action<FtpFileActionTypeV4>(FtpFileActionTypeV4.Upload, "Upload — upload a single file to FTP.", BuildUpload)
            .Action<FtpFileActionTypeV4>(FtpFileActionTypeV4.DownloadList, "Download list — download multiple files from FTP.", BuildDownloadList)
            .Action<FtpFileActionTypeV4>(FtpFileActionTypeV4.UploadList, "Upload list — upload multiple files to FTP.", BuildUploadList)
            .Action<FtpFileActionTypeV4>(FtpFileActionTypeV4.Remove, "Remove — delete a file on the FTP server.", BuildRemove)
            .Action<FtpFileActionTypeV4>(FtpFileActionTypeV4.Rename, "Rename — rename a file on the FTP server.", BuildRename)
            .Build();

    /// <summary>
    /// FtpName is marked Required, but PathType has no Required call, so a template may leave it
    /// out; when it is present, its values are limited to the two listed names.
    /// </summary>
    private static void AddCommon(VariantBuilder v) =>
        v.Param(ActionFtpFileParametersTypeV4.FtpName, p =>
             p.OfKind(ParameterKind.String).Required().Description("Configured FTP connection name."))
         .Param(ActionFtpFileParametersTypeV4.PathType, p =>
             p.OfKind(ParameterKind.Enum).Values("Absolute", "Relative")
              .Description("Path interpretation. Parsed as CyneRex.InterfacesLibrary.Enums.Ftp.FtpPathType."));

    /// <summary>
    /// FileRemote is a plain String because it names a path on the server, while FilePathLocal uses
    /// the FilePath kind for the local target file.
    /// </summary>
    private static void BuildDownload(ActionTypeBuilder a) =>
        a.Variant(FtpFileActionTypeV4.Download, "Download a file from FTP.", v => { AddCommon(v); v
            .Param(ActionFtpFileParametersTypeV4.FileRemote, p =>
                p.OfKind(ParameterKind.String).Required().Description("Remote file path."))
            .Param(ActionFtpFileParametersTypeV4.FilePathLocal, p =>
                p.OfKind(ParameterKind.FilePath).Required().Description("Local destination file path.")); });

    /// <summary>
    /// Upload keeps the same parameter keys as Download but swaps their kinds and descriptions:
    /// FileRemote is a FilePath holding the local source, and FilePathLocal is a String holding the
    /// remote destination, so the key name alone does not give the direction.
    /// </summary>
    private static void BuildUpload(ActionTypeBuilder a) =>
        a.Variant(FtpFileActionTypeV4.Upload, "Upload a file to FTP.", v => { AddCommon(v); v
            .Param(ActionFtpFileParametersTypeV4.FileRemote, p =>
                p.OfKind(ParameterKind.FilePath).Required().Description("Local source file path."))
            .Param(ActionFtpFileParametersTypeV4.FilePathLocal, p =>
                p.OfKind(ParameterKind.String).Required().Description("Remote destination file path.")); });

    /// <summary>
    /// FileListLocal has the ListName kind and names a list variable, which here holds remote
    /// paths; FilePathLocal names a local directory rather than a file.
    /// </summary>
    private static void BuildDownloadList(ActionTypeBuilder a) =>
        a.Variant(FtpFileActionTypeV4.DownloadList, "Download a list of files from FTP.", v => { AddCommon(v); v
            .Param(ActionFtpFileParametersTypeV4.FileListLocal, p =>
                p.OfKind(ParameterKind.ListName).Required().Description("List variable holding remote file paths."))
            .Param(ActionFtpFileParametersTypeV4.FilePathLocal, p =>
                p.OfKind(ParameterKind.FilePath).Required().Description("Local destination directory.")); });

    /// <summary>
    /// This mirrors DownloadList: the list holds local paths, and FilePathLocal is a plain String
    /// naming the remote directory.
    /// </summary>
    private static void BuildUploadList(ActionTypeBuilder a) =>
        a.Variant(FtpFileActionTypeV4.UploadList, "Upload a list of files to FTP.", v => { AddCommon(v); v
            .Param(ActionFtpFileParametersTypeV4.FileListLocal, p =>
                p.OfKind(ParameterKind.ListName).Required().Description("List variable holding local file paths."))
            .Param(ActionFtpFileParametersTypeV4.FilePathLocal, p =>
                p.OfKind(ParameterKind.String).Required().Description("Remote destination directory.")); });

    /// <summary>
    /// Remove needs only the remote path beyond the common parameters.
    /// </summary>
    private static void BuildRemove(ActionTypeBuilder a) =>
        a.Variant(FtpFileActionTypeV4.Remove, "Delete a file on the FTP server.", v => { AddCommon(v); v
            .Param(ActionFtpFileParametersTypeV4.FileRemote, p =>
                p.OfKind(ParameterKind.String).Required().Description("Remote file path.")); });

    /// <summary>
    /// FileRemote locates the file to rename, and per its description FileNameNew is a bare name
    /// rather than a full path.
    /// </summary>
    private static void BuildRename(ActionTypeBuilder a) =>
        a.Variant(FtpFileActionTypeV4.Rename, "Rename a file on the FTP server.", v => { AddCommon(v); v
            .Param(ActionFtpFileParametersTypeV4.FileRemote, p =>
                p.OfKind(ParameterKind.String).Required().Description("Remote file path."))
            .Param(ActionFtpFileParametersTypeV4.FileNameNew, p =>
                p.OfKind(ParameterKind.String).Required().Description("New file name (not a full path).")); });
}
