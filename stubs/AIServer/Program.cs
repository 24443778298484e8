// Stand-in for the AI analytics server that the DraroDex plug-in calls over HTTP. It is not the
// product's server: it answers the plug-in's routes from an in-memory store seeded from a JSON file.
using System;
using System.IO;
using System.Threading;

namespace AIServer
{
    public static class Program
    {
        /// <summary>
        /// AIServer.exe PORT [SEED_FILE]. Listens on http://127.0.0.1:PORT/ai/ until stdin closes
        /// or the process is ended. The seed file defaults to seed.json beside the program.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: AIServer PORT [SEED_FILE]");
                return 2;
            }
            var seed = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json");
            var store = AIStore.Load(seed);
            using (var host = new AIServerHost(store, port))
            {
                host.Start();
                Console.WriteLine("listening on http://127.0.0.1:" + port + "/ai/");
                Console.Out.Flush();
                // Reading stdin to its end keeps the server up; a parent that closes the pipe or
                // ends the process stops it.
                if (Console.IsInputRedirected)
                    Console.In.ReadToEnd();
                else
                    Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
