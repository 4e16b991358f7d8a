using System.Text.Json.Nodes;
using CyneRex.Tests.Support;
using Xunit;

namespace CyneRex.Tests.OpenMetrics;

/// <summary>
/// The stand-in of Amplitude, the token issuer and the OTLP collector, and a per-user folder of its own
/// (XDG_CONFIG_HOME, the ApplicationData of .NET on Linux) holding the stored sign-in of user "demo".
/// The collection runs alone, as it changes the process's environment.
/// </summary>
public sealed class OpenMetricsServerFixture : IDisposable
{
    public const string ApiKey = "test-amplitude-key";
    private readonly string _configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

    public ServerProcess Server { get; } = ServerProcess.Start(ServerProcess.Dll("stubs/OpenMetricsServer", "OpenMetricsServer"),
        "--urls", "http://127.0.0.1:{port}", "--Amplitude:ApiKey=" + ApiKey, "--Users:demo=demo-secret", "--Users:ops=ops-secret");

    public string AppData { get; } = Directory.CreateTempSubdirectory("cynerex-appdata").FullName;

    public OpenMetricsServerFixture()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
        Directory.CreateDirectory(Path.Combine(AppData, "CyneRex"));
        File.WriteAllText(Path.Combine(AppData, "CyneRex", "auth.json"), """{"user": "demo", "password": "demo-secret"}""");
    }

    public async Task<JsonArray> Received(string path)
    {
        using var client = new HttpClient();
        return JsonNode.Parse(await client.GetStringAsync(Server.BaseUrl + path))!.AsArray();
    }

    public void Dispose()
    {
        Server.Dispose();
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
        Directory.Delete(AppData, true);
    }
}

[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class OpenMetricsCollection : ICollectionFixture<OpenMetricsServerFixture>
{
    public const string Name = "OpenMetrics servers";
}
