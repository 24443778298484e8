// Stand-in for the native video engine: VideoSource only opens and holds a link to the server's port,
// VideoHostManager checks that the (GDI+) stand-in renderer can be made, VideoViewModel describes the link.
// No video is decoded or drawn.
using System;
using System.Drawing;
using System.Net.Sockets;
using CentralServer;
using Garvanex.Clt;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Clt
{
    /// <summary>
    /// Which stream of a channel a video source asks for.
    /// </summary>
    public enum SubstreamMode
    {
        Default,
        Main,
        Sub,
        Low
    }
}

namespace Garvanex
{
    public static class VideoHostManager
    {
        /// <summary>
        /// Whether a renderer can be created on this machine: the stand-in renderer draws into a GDI+ bitmap.
        /// </summary>
        public static bool CheckVideoRendererCreation()
        {
            try
            {
                using (var bitmap = new Bitmap(1, 1))
                using (Graphics.FromImage(bitmap))
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// A link to the server for one channel's stream. Connect returns a server error code (0 = no error).
    /// </summary>
    public class VideoSource : IDisposable
    {
        private const int ConnectTimeoutMs = 5000;
        private TcpClient _client;

        public int ChannelId { get; private set; }

        public SubstreamMode SubstreamMode { get; private set; }

        public string Server { get; private set; }

        public bool IsConnected => _client != null && _client.Connected;

        public int Connect(int channelId, SubstreamMode substreamMode, ConnectionArgs connectionArgs)
        {
            return Connect(connectionArgs.Host, connectionArgs.Port, channelId, substreamMode);
        }

        /// <param name="server">"host:port", as Connection.GetConnectionInfo gives it.</param>
        public int Connect(string server, string login, string password, int channelId, SubstreamMode substreamMode)
        {
            var separator = server?.LastIndexOf(':') ?? -1;
            if (separator <= 0 || !int.TryParse(server.Substring(separator + 1), out var port))
                return CSException.InvalidRequest;
            return Connect(server.Substring(0, separator), port, channelId, substreamMode);
        }

        private int Connect(string host, int port, int channelId, SubstreamMode substreamMode)
        {
            Disconnect();
            ChannelId = channelId;
            SubstreamMode = substreamMode;
            Server = host + ":" + port;
            var client = new TcpClient();
            try
            {
                if (!client.ConnectAsync(host, port).Wait(ConnectTimeoutMs) || !client.Connected)
                {
                    client.Close();
                    return CSException.Failed;
                }
            }
            catch (Exception)
            {
                client.Close();
                return CSException.Failed;
            }

            _client = client;
            return CSException.NoError;
        }

        public void Disconnect()
        {
            _client?.Close();
            _client = null;
        }

        public void Dispose()
        {
            Disconnect();
        }
    }

    /// <summary>
    /// The live picture of a channel; without a video engine it only tells which channel and stream it shows and
    /// whether its source is connected.
    /// </summary>
    public class VideoViewModel : ViewModel
    {
        public VideoViewModel(VideoSource source, DeviceChannel channel)
        {
            Source = source;
            Channel = channel;
        }

        public VideoSource Source { get; }

        public DeviceChannel Channel { get; }

        public string Status => string.Format("{0} ({1} stream): {2}", Channel?.Title, Source.SubstreamMode,
            Source.IsConnected ? "connected to " + Source.Server : "not connected");
    }
}
