using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace KEd3itemBD.Tests
{
    // Runs the built stand-in of the Kactus application server (stubs/KEd3itemServer) with Mono on a free port.
    public sealed class Server : IDisposable
    {
        public readonly string Port = FreePort();
        Process process;

        public Server()
        {
            Start();
        }

        public static string FreePort()
        {
            // Port 0 makes the OS pick an unused port; stopping the listener releases it for the
            // server.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port.ToString();
        }

        public void Start()
        {
            string exe = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/KEd3itemServer/bin/Debug/net48/KEd3itemServer.exe");
            process = Process.Start(new ProcessStartInfo("mono") { ArgumentList = { exe, Port }, RedirectStandardOutput = true });
            // Blocks until the server writes its first line, so tests only connect once it is
            // listening; a null line means the process exited first.
            string line = process.StandardOutput.ReadLine();
            if (line == null || !line.Contains("listening")) throw new InvalidOperationException("KEd3itemServer did not start: " + line);
        }

        public void Dispose()
        {
            process.Kill();
            // Waits so the process has ended before the next test starts.
            process.WaitForExit();
        }

        // A KEd3item as a COM caller holds it: connected, and logged in when a user is given.
        public KEd3item Connect(string user)
        {
            KEd3item kactus = new KEd3item();
            kactus.Set_Appserver("localhost", Port);
            if (user != null)
            {
                // Any non-zero return fails the test.
                Assert.Equal(0, kactus.ProgramLogin(new object[] { user }, out _, out _));
            }
            return kactus;
        }
    }
}
