// Meter and instrument names of the diagnostics metrics.
internal static class OpenTelemetry_WellKnown
{
    public const string HardwareMeterName = "CyneRex.Diagnostics.Hardware";
    public const string HardwareInfo = "hardware.info";

    public const string SoftwareMeterName = "CyneRex.Diagnostics.Software";
    public const string SelectAction = "action.select";
    public const string RecordAction = "action.record";
    public const string AddAction = "action.add";
    public const string InitializeBrowserTool = "browser_tool.initialize";
    public const string ExecuteCommand = "command.execute";
}
