// Names and settings of the metrics library. The Amplitude address and API key are settings of the host
// program (AppContext data: a RuntimeHostConfigurationOption in its project, or AppContext.SetData at its start).
internal static class WellKnown
{
    public static string BaseAmplitudeHttpOptions => (string)AppContext.GetData("CyneRex.OpenMetrics.AmplitudeUrl")!;
    public static string AmplitudeApiKey => (string)AppContext.GetData("CyneRex.OpenMetrics.AmplitudeApiKey")!;

    // The claim that carries the Amplitude user ({"id", "username"}).
    public const string Amplitude = "amplitude";

    // The settings section of CredentialsOptions.
    public const string Credentials = "Credentials";

    // The map name of the shared counter's file: none (an empty name throws, and named maps are Windows-only).
    public const string? Empty = null;
}
