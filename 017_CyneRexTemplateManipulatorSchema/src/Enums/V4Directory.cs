// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.Directory
{
    public enum ActionDirectoryParametersTypeV4
    {
        SourceDirectory,
        DestinationDirectory,
        ScanSubfolders,
        SearchMask,
        SortByPath,
        Index,
        WaitDirectory,
        DirectoryTimeOut,
    }

    public enum DirectoryActionTypeV4
    {
        Create,
        Copy,
        Move,
        Delete,
        GetFiles,
        GetDirectories,
        GetFilePath,
        CheckDirectory,
    }
}
