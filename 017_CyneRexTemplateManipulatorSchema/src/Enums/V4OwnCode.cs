// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.V4.Enums.OwnCode
{
    public enum ActionOwnCodeParametersTypeV4
    {
        Code,
        ReturnType,
        Breakpoints,
        ExecutionType,
        LoadType,
        Domain,
        UseAllTabs,
        Path,
        Parameters,
        Timeout,
        RecordExitCode,
        DontShowWindow,
        DontWaitFinish,
        RecordStdOut,
        RecordStdError,
        StdOutVariable,
        StdErrVariable,
        UseDll,
        DllPath,
        SolutionPath,
        SolutionConfig,
        ProjectName,
        DllMerge,
    }

    public enum OwnCodeActionTypeV4
    {
        CSharp,
        JavaScript,
        PhpNet,
        [EnumMember(Value = "LaunchProgram")] LaunchOuterProgram,
        [EnumMember(Value = "VisualStudioProject")] VisualStudio,
    }
}
