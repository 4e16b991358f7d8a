// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.File
{
    public enum ActionFileParametersTypeV4
    {
        SourcePath,
        DeleteAfterSuccessRead,
        DestinationPath,
        InputVariable,
        AppendSecondPath,
        KeysFromRightBarArgument,
        WaitTimeoutEnabled,
        WaitTimeoutMilliseconds,
    }

    public enum FileActionTypeV4
    {
        Read,
        Write,
        Copy,
        Move,
        Delete,
        Exists,
    }
}
