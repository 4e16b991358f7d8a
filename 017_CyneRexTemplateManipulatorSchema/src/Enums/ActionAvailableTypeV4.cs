// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.V4.Enums
{
    public enum ActionAvailableTypeV4
    {
        Random,
        Sms,
        DroidFile,
        [EnumMember(Value = "DroidEmulation")] CategoryDroidEmulation,
        AI,
        ContentAnalysis,
        Db,
        [EnumMember(Value = "DroidUtils")] Utils,
        JsonXml,
        List,
        [EnumMember(Value = "Mail")] CheckingMail,
        OwnCode,
        Profile,
        Project,
        ProxyChecker,
        WebBrowser,
        [EnumMember(Value = "ZbIntegration")] Integration,
        [EnumMember(Value = "FTPDirectory")] FtpDirectory,
        [EnumMember(Value = "HTTP")] Http,
        Table,
        [EnumMember(Value = "Spintax")] Category_Spintax,
        AvdManager,
        Directory,
        [EnumMember(Value = "DroidLSPosed")] DroidLSPosedUtils,
        TextProcessing,
        [EnumMember(Value = "FTPFile")] FtpFile,
        [EnumMember(Value = "Logic")] Code_Logic,
        [EnumMember(Value = "VariableOperations")] SettingVariable,
        Emulation,
        File,
        HTMLElement,
        ImageProcessing,
        CalabashManipulation,
    }
}
