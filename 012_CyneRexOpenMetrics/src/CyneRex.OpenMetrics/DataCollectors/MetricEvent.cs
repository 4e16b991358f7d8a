/*
 * Lists the tracked event kinds with explicit values 0 to 17. The numbers differ from
 * MetricEventOtlp, so a cast by number changes the name: 1 is AddActionFromMenu here but
 * CreateComponent there.
 */
namespace Diagnostic.DataCollectors
{
    public enum MetricEvent
    {
        CreateComponent = 0,
        AddActionFromMenu = 1,
        RecordAction = 2,
        OpenTool = 3,
        BrowserToolClick = 4,
        OpenBlock = 5,
        OpenProject = 6,
        DebugProject = 7,
        SelectActionOption = 8,
        OpenSettingsPage = 9,
        KeepAlive = 10,
        OpenTaskSettings = 11,
        StartDebugProject = 12,
        ExecuteAction = 13,
        HardwareInfo = 14,
        DeviceInfo = 15,
        HealthCheck = 16,
        ThreadInfo = 17,
    }
}
