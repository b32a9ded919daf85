/*
 * Runs one server process for every test class in the "server" xUnit collection and points the
 * static client settings at it. The constructor finds the server DLL, launches it with dotnet on a
 * free port, blocks until the port accepts connections, then writes the URL, a fresh data folder
 * and a token into GlobalConfig and UserInfo. Dispose kills the process and deletes that folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace DalviTra.Tests
{
    /// <summary>
    /// Starts the server stand-in (stubs/DalviTraServer, built by the solution) on a free loopback
    /// port and points the client's settings at it, with the data folder in a temporary folder.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        private readonly Process server;

        public ServerFixture()
        {
            // Binding to port 0 lets the OS pick a free port; stopping the listener releases it so
            // the server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var url = "http://127.0.0.1:" + port;
            server = Process.Start(new ProcessStartInfo("dotnet", "\"" + FindServer() + "\" --urls " + url)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            // Reading the redirected streams asynchronously keeps the pipes drained so the child
            // never blocks on a full buffer; the lines are discarded.
            server.OutputDataReceived += (s, e) => { };
            server.ErrorDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            WaitForPort(port);

            DataFolder = Path.Combine(Path.GetTempPath(), "dalvitra-tests-" + Guid.NewGuid().ToString("N"));
            GlobalConfig.ServerUrl = url;
            GlobalConfig.DataFolder = DataFolder;
            GlobalConfig.EditorPath = "true";
            UserInfo.Token = new UserToken { access_token = "test-token" };
        }

        public string DataFolder { get; }

        public void Dispose()
        {
            try
            {
                // Kill throws InvalidOperationException when the process has already exited, which
                // is ignored here.
                server.Kill();
            }
            catch (InvalidOperationException)
            {
            }
            // The folder exists only if a test created it.
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
        }

        private static string FindServer()
        {
            // Walks up from the test binaries until a folder containing stubs/DalviTraServer/bin
            // is found.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var bin = Path.Combine(dir.FullName, "stubs", "DalviTraServer", "bin");
                if (Directory.Exists(bin))
                {
                    // Searches every build configuration and takes the most recently written DLL.
                    var dll = Directory.GetFiles(bin, "DalviTraServer.dll", SearchOption.AllDirectories)
                        .OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault();
                    Assert.True(dll != null, "build the solution first: DalviTraServer.dll is missing");
                    return dll;
                }
            }
            throw new InvalidOperationException("stubs/DalviTraServer not found");
        }

        private void WaitForPort(int port)
        {
            // Polls every 200 ms for up to 60 seconds; a successful connect means the server is
            // listening.
            var until = DateTime.UtcNow.AddSeconds(60);
            while (DateTime.UtcNow < until)
            {
                // Fails at once if the process has exited.
                Assert.False(server.HasExited, "the server stand-in stopped");
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
            throw new TimeoutException("the server stand-in did not start");
        }
    }

    /// <summary>
    /// Test classes marked [Collection("server")] share one ServerFixture instance.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
