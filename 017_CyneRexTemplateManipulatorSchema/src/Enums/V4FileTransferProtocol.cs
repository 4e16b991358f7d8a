// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.V4.Enums.FileTransferProtocol
{
    public enum ActionFtpDirectoryParametersTypeV4
    {
        FtpConnection,
        PathType,
        SourcePath,
        DestinationPath,
        IncludeSubdirectories,
        NewName,
        IncludeDirectoryEntriesInResult,
    }

    public enum ActionFtpFileParametersTypeV4
    {
        FtpName,
        PathType,
        FileRemote,
        FilePathLocal,
        FileListLocal,
        FileNameNew,
    }

    public enum FtpDirectoryActionTypeV4
    {
        [EnumMember(Value = "Download")] FtpDirectoryDownload,
        FtpDirectoryUpload,
        FtpDirectoryRemove,
        FtpDirectoryRename,
        FtpDirectoryGetFiles,
    }

    public enum FtpFileActionTypeV4
    {
        Download,
        Upload,
        DownloadList,
        UploadList,
        Remove,
        Rename,
    }
}
