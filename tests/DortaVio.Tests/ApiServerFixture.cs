using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DortaVio.Tests
{
    /// <summary>
    /// The stand-in API server, in-process on a free port; PhpAccess reaches it as the default proxy.
    /// </summary>
    public class ApiServerFixture : IDisposable
    {
        /// <summary>
        /// seed.json is read from the test output directory, so it must be copied there on build.
        /// Every test class reloads it, so each test starts from the same data.
        /// </summary>
        public static readonly string Seed = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));

        /// <summary>A date every entity can be written with (DateTime.MinValue can't be, in Japan time).</summary>
        public static readonly DateTime Day = new DateTime(2026, 12, 10, 10, 0, 0);

        public readonly PhpApiServer.PhpApiServer Server;

        public ApiServerFixture()
        {
            int port = FreePort();
            Server = new PhpApiServer.PhpApiServer(port);
            Server.Start();
            // Every WebRequest in the process now goes to this port. Because this default is
            // global, test parallelization is turned off for the assembly.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        public static int FreePort()
        {
            // Port 0 lets the OS choose a free port. The listener is stopped before the server
            // binds, so the port can be taken in between.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Sets every date of an entity to Day.</summary>
        public static T Dated<T>(T prmEntity)
        {
            foreach (var property in typeof(T).GetProperties())
            {
                // Only plain DateTime properties are set. DateTime? and other date types keep
                // their values.
                if (property.PropertyType == typeof(DateTime))
                {
                    property.SetValue(prmEntity, Day);
                }
            }
            return prmEntity;
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiServerFixture>
    {
    }
}
