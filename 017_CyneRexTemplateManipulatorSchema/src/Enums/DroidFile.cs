// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.Droid.Enums.File
{
    public enum ActionFileParametersTypeDroid
    {
        RunAsRoot,
        SourceFile,
        TargetFile,
    }

    public enum FileActionTypeDroid
    {
        Push,
        Pull,
    }
}
