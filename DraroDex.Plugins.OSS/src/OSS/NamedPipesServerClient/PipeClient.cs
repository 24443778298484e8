/*
 * Sends strings to a local named-pipe server over an outbound-only connection. Start must succeed
 * before SendMessage can be used. Stop releases the stream, and a later Start can connect again.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.NamedPipesServerClient.Interfaces;
using System;
using System.IO.Pipes;

namespace DraroDex.Plugins.OSS.NamedPipesServerClient.Client
{
    /// <summary>
    /// Named-pipe client: Start() connects to the server (waiting up to ConnectTimeout ms),
    /// SendMessage writes one length-framed string (StreamString), Stop() disconnects.
    /// </summary>
    public class PipeClient : ICommunicationClient
    {
        private readonly string _PipeName;
        private NamedPipeClientStream _Stream;
        private StreamString _Writer;

        public PipeClient(string pipeName)
        {
            _PipeName = pipeName;
        }

        public int ConnectTimeout { get; set; } = 5000;

        public void Start()
        {
            // Calling Start while already connected keeps the existing connection.
            if (_Stream != null)
            {
                return;
            }
            var stream = new NamedPipeClientStream(".", _PipeName, PipeDirection.Out);
            try
            {
                // Connect throws TimeoutException when no server accepts within ConnectTimeout.
                // The stream is then disposed and the exception rethrown, so the client stays
                // unstarted.
                stream.Connect(ConnectTimeout);
            }
            catch
            {
                stream.Dispose();
                throw;
            }
            _Stream = stream;
            _Writer = new StreamString(stream);
        }

        public void SendMessage(string message)
        {
            if (_Writer == null)
            {
                throw new InvalidOperationException("The pipe client is not started.");
            }
            // A null message is sent as an empty string rather than rejected.
            _Writer.WriteStringToCpp(message ?? string.Empty);
        }

        public void Stop()
        {
            // When the client was never started, Stop only resets fields that are already null.
            _Stream?.Dispose();
            _Stream = null;
            _Writer = null;
        }
    }
}
