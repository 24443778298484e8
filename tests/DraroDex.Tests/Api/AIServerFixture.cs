using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using Xunit;

namespace DraroDex.Tests.Api
{
    /// <summary>
    /// Starts stubs/AIServer as its own process on a free 127.0.0.1 port and gives RequestApi two
    /// clients for it, one with the seeded user and one with a wrong password, built as
    /// RequestApi.InitialDefaultClientAPI builds them (that method reads ServerConnectionModel,
    /// which holds a WPF image and does not load under Mono).
    /// </summary>
    public sealed class AIServerFixture : IDisposable
    {
        public const string Server = "ai-test";
        public const string WrongPasswordServer = "ai-test-wrong-password";

        private readonly Process _process;

        public AIServerFixture()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            var port = FreePort();
            var exe = Path.Combine(dir, "AIServer.exe");
            var args = port + " \"" + Path.Combine(dir, "seed.json") + "\"";
            var onMono = Type.GetType("Mono.Runtime") != null;
            _process = Process.Start(new ProcessStartInfo(onMono ? "mono" : exe, onMono ? "\"" + exe + "\" " + args : args)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
            });
            // The server prints one line once it listens.
            var line = _process.StandardOutput.ReadLine();
            Assert.True(line != null && line.StartsWith("listening"), "AI server stand-in did not start: " + line);

            var clients = RequestApi.GetInstance().ClientAPIByServer;
            clients[Server] = new DefaultClientApi("http", "127.0.0.1", port, "ai", "operator", "Sample#Pass1", "v3.0") { TimeOut = 30000 };
            clients[WrongPasswordServer] = new DefaultClientApi("http", "127.0.0.1", port, "ai", "operator", "not-the-password", "v3.0") { TimeOut = 30000 };
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Closing its input ends the server; it is killed only if it does not stop.
            _process.StandardInput.Close();
            if (!_process.WaitForExit(5000))
                _process.Kill();
            _process.Dispose();
        }
    }

    [CollectionDefinition("AIServer")]
    public class AIServerCollection : ICollectionFixture<AIServerFixture>
    {
    }
}
