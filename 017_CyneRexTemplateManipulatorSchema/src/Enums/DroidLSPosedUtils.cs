// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.Droid.Enums.LSPosedUtils
{
    public enum ActionLSPosedParametersTypeDroid
    {
        ForceStop,
        SourceFile,
        ModuleName,
        RestoreAll,
        TargetFile,
        BackupAll,
        ModuleState,
        AppName,
    }

    public enum LSPosedActionTypeDroid
    {
        [EnumMember(Value = "OpenLSPosed")] OpenLSPosedApp,
        Restore,
        Backup,
        Settings,
        Info,
    }
}
