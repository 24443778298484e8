// Stand-in for the central server: this program serves the AdminSession contract over .NET Remoting
// TCP on 127.0.0.1, from an in-memory object store seeded from a data file.
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;

namespace CentralServerHost
{
    /// <summary>
    /// Loads the store and applies --packages before marshalling a single SessionFactory under the
    /// URI "CentralServer", so every client login shares that one store. The LISTENING line is
    /// flushed only after the channel and object are registered. The process then blocks, until
    /// standard input ends with --exit-on-stdin-close, or forever without it.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Usage: CentralServerHost.exe --port N [--data central-server-seed.json] [--packages DIR] [--exit-on-stdin-close].
        /// Prints "LISTENING 127.0.0.1:N" once it accepts connections.
        /// </summary>
        public static int Main(string[] args)
        {
            var port = 0;
            var dataFile = "central-server-seed.json";
            var exitOnStdinClose = false;
            string packageFolder = null;
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port":
                        port = int.Parse(args[++i]);
                        break;
                    case "--data":
                        dataFile = args[++i];
                        break;
                    case "--packages":
                        packageFolder = args[++i];
                        break;
                    case "--exit-on-stdin-close":
                        exitOnStdinClose = true;
                        break;
                    default:
                        Console.Error.WriteLine("unknown argument: " + args[i]);
                        return 2;
                }
            }
            if (port <= 0)
            {
                Console.Error.WriteLine("usage: CentralServerHost.exe --port N [--data central-server-seed.json] [--packages DIR] [--exit-on-stdin-close]");
                return 2;
            }

            var store = ObjectStore.Load(dataFile);
            if (packageFolder != null)
                store.PackageFolder = packageFolder;

            IDictionary properties = new Hashtable();
            properties["name"] = "CentralServerHost";
            properties["port"] = port;
            properties["bindTo"] = "127.0.0.1";
            var serverProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
            var channel = new TcpServerChannel(properties, serverProvider);
            ChannelServices.RegisterChannel(channel, false);
            RemotingServices.Marshal(new SessionFactory(store), "CentralServer", typeof(CentralServer.IAdminSessionFactory));

            Console.WriteLine("LISTENING 127.0.0.1:" + port);
            Console.Out.Flush();

            if (exitOnStdinClose)
            {
                while (Console.In.ReadLine() != null)
                {
                    Thread.Sleep(10);
                }
            }
            else
            {
                Thread.Sleep(Timeout.Infinite);
            }
            ChannelServices.UnregisterChannel(channel);
            return 0;
        }
    }
}
