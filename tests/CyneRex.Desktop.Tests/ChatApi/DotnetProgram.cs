using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CyneRex.Desktop.Tests.ChatApi
{
    /// <summary>A net10.0 program of this repo started with `dotnet X.dll` on a free 127.0.0.1 port, stopped on Dispose.</summary>
    public sealed class DotnetProgram : IDisposable
    {
        private readonly Process _process;

        public int Port { get; }

        public string Url => "http://127.0.0.1:" + Port + "/";

        private DotnetProgram(Process process, int port)
        {
            _process = process;
            Port = port;
        }

        // Ports below Linux's ephemeral range, taken in turn, as in tests/CyneRex.Tests' ServerProcess.
        private static int _nextPort = 20000 + new Random().Next(10000);

        public static int FreePort()
        {
            while (true)
            {
                var port = Interlocked.Increment(ref _nextPort);
                try
                {
                    var listener = new TcpListener(IPAddress.Loopback, port);
                    listener.Start();
                    listener.Stop();
                    return port;
                }
                catch (SocketException) { }
            }
        }

        /// <summary>Starts the built program of a project folder with "{port}" in its arguments replaced, and waits until it listens.</summary>
        public static DotnetProgram Start(string projectFolder, string assemblyName, string arguments)
        {
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var root = new DirectoryInfo(baseDir);
            while (!File.Exists(Path.Combine(root.FullName, "CyneRex.sln"))) root = root.Parent;
            var configuration = baseDir.Contains("/Release/") ? "Release" : "Debug";
            var dll = Path.Combine(root.FullName, projectFolder, "bin", configuration, "net10.0", assemblyName + ".dll");

            var port = FreePort();
            var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + arguments.Replace("{port}", port.ToString()))
            {
                WorkingDirectory = Path.GetDirectoryName(dll),
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            var program = new DotnetProgram(Process.Start(info), port);
            program._process.OutputDataReceived += (s, e) => { };
            program._process.ErrorDataReceived += (s, e) => { };
            program._process.BeginOutputReadLine();
            program._process.BeginErrorReadLine();

            for (var deadline = DateTime.UtcNow.AddSeconds(60); DateTime.UtcNow < deadline; Thread.Sleep(100))
            {
                if (program._process.HasExited) throw new InvalidOperationException(assemblyName + " exited with " + program._process.ExitCode);
                try
                {
                    using (var client = new TcpClient()) client.Connect(IPAddress.Loopback, port);
                    return program;
                }
                catch (SocketException) { }
            }

            program.Dispose();
            throw new TimeoutException(assemblyName + " did not listen on " + port);
        }

        public void Dispose()
        {
            try
            {
                if (!_process.HasExited)
                {
                    _process.Kill();
                    _process.WaitForExit(10000);
                }
            }
            catch (Exception) { }
            _process.Dispose();
        }
    }
}
