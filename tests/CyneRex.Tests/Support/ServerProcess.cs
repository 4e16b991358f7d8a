using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace CyneRex.Tests.Support;

/// <summary>A program of this repo (or a stand-in) started with `dotnet X.dll` on 127.0.0.1 for a test.</summary>
public sealed class ServerProcess : IDisposable
{
    private readonly Process _process;
    public int Port { get; }
    public string BaseUrl => $"http://127.0.0.1:{Port}";

    private ServerProcess(Process process, int port) { _process = process; Port = port; }

    public static string RepoRoot { get; } = FindRepoRoot();

    private static string Configuration =>
        AppContext.BaseDirectory.Contains($"{Path.DirectorySeparatorChar}Release{Path.DirectorySeparatorChar}") ? "Release" : "Debug";

    /// <summary>Path of a net10.0 program's built dll, by its project folder relative to the repo root.</summary>
    public static string Dll(string projectFolder, string assemblyName) =>
        Path.Combine(RepoRoot, projectFolder, "bin", Configuration, "net10.0", assemblyName + ".dll");

    // Ports below Linux's ephemeral range (32768 and up), taken in turn: an outgoing connection's source port,
    // or a readiness probe connected to itself, can then not hold a server's port before the server binds it.
    private static int _nextPort = 20000 + Random.Shared.Next(10000);

    public static int FreePort()
    {
        while (true)
        {
            var port = Interlocked.Increment(ref _nextPort);
            try { var listener = new TcpListener(IPAddress.Loopback, port); listener.Start(); listener.Stop(); return port; }
            catch (SocketException) { }
        }
    }

    /// <summary>Starts the program with "{port}" in its arguments replaced by a free port, and waits until it listens.</summary>
    public static ServerProcess Start(string dll, params string[] args)
    {
        var port = FreePort();
        var info = new ProcessStartInfo("dotnet") { WorkingDirectory = Path.GetDirectoryName(dll), RedirectStandardOutput = true, RedirectStandardError = true };
        info.ArgumentList.Add(dll);
        foreach (var arg in args) info.ArgumentList.Add(arg.Replace("{port}", port.ToString()));
        var process = Process.Start(info)!;
        process.OutputDataReceived += (_, _) => { };
        process.ErrorDataReceived += (_, _) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        var server = new ServerProcess(process, port);
        var deadline = DateTime.UtcNow.AddSeconds(60);
        while (DateTime.UtcNow < deadline)
        {
            if (process.HasExited) throw new InvalidOperationException($"{Path.GetFileName(dll)} exited with {process.ExitCode}");
            try { using var client = new TcpClient(); client.Connect(IPAddress.Loopback, port); return server; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        server.Dispose();
        throw new TimeoutException($"{Path.GetFileName(dll)} did not listen on {port}");
    }

    public void Dispose()
    {
        try { if (!_process.HasExited) { _process.Kill(true); _process.WaitForExit(10000); } } catch { }
        _process.Dispose();
    }

    private static string FindRepoRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !File.Exists(Path.Combine(dir.FullName, "CyneRex.sln"))) dir = dir.Parent;
        return dir?.FullName ?? throw new DirectoryNotFoundException("CyneRex.sln");
    }
}
