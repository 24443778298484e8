using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.NamedPipesServerClient.Interfaces;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace DraroDex.Plugins.OSS.NamedPipesServerClient.Server
{
    /// <summary>
    /// Named-pipe server. Start() listens in the background; it serves one client at a time and
    /// reads length-framed strings (StreamString) until the client closes, raising
    /// MessageReceivedEvent for each, then waits for the next client.
    /// </summary>
    public class PipeServer : ICommunicationServer
    {
        private readonly string _PipeName;
        private readonly object _Lock = new object();
        private Thread _Thread;
        private NamedPipeServerStream _Stream;
        private volatile bool _Stopping;

        public PipeServer(string pipeName)
        {
            _PipeName = pipeName;
        }

        public event EventHandler<MessageReceivedEventArgs> MessageReceivedEvent;

        public void Start()
        {
            lock (_Lock)
            {
                if (_Thread != null)
                {
                    return;
                }
                _Stopping = false;
                _Thread = new Thread(Listen) { IsBackground = true, Name = "PipeServer " + _PipeName };
                _Thread.Start();
            }
        }

        public void Stop()
        {
            Thread thread;
            lock (_Lock)
            {
                _Stopping = true;
                thread = _Thread;
                _Thread = null;
                _Stream?.Dispose();
            }
            if (thread != null && thread != Thread.CurrentThread)
            {
                // Wakes a listener still waiting for a client by connecting once.
                try
                {
                    using (var wake = new NamedPipeClientStream(".", _PipeName, PipeDirection.Out))
                    {
                        wake.Connect(200);
                    }
                }
                catch (Exception ex) when (ex is TimeoutException || ex is IOException)
                {
                    // Nobody is waiting: the listener has already left.
                    Trace.WriteLine($"PipeServer {_PipeName}: {ex.Message}");
                }
                thread.Join(1000);
            }
        }

        private void Listen()
        {
            // The instance for the next client is created as soon as the current client is
            // connected, so a client that connects while the current one is still being read
            // waits for that instance and is served next, in order.
            var next = CreateStream();
            while (!_Stopping && next != null)
            {
                var stream = next;
                next = null;
                lock (_Lock)
                {
                    if (_Stopping)
                    {
                        stream.Dispose();
                        return;
                    }
                    _Stream = stream;
                }
                try
                {
                    stream.WaitForConnection();
                    next = CreateStream();
                    var reader = new StreamString(stream);
                    // Reads until the client has closed its end (end of stream), so messages it sent
                    // just before closing are not lost.
                    while (!_Stopping)
                    {
                        var message = reader.ReadStringFromCpp();
                        if (message == null)
                        {
                            break;
                        }
                        MessageReceivedEvent?.Invoke(this, new MessageReceivedEventArgs(message));
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
                {
                    // The client went away or Stop() closed the pipe.
                    Trace.WriteLine($"PipeServer {_PipeName}: {ex.Message}");
                }
                finally
                {
                    lock (_Lock)
                    {
                        if (_Stream == stream)
                        {
                            _Stream = next;
                        }
                    }
                    stream.Dispose();
                }
            }
            next?.Dispose();
        }

        private NamedPipeServerStream CreateStream()
        {
            for (var attempt = 0; attempt < 50 && !_Stopping; attempt++)
            {
                try
                {
                    return new NamedPipeServerStream(_PipeName, PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte);
                }
                catch (IOException ex)
                {
                    // The name is still held by an instance being closed: try again shortly.
                    Trace.WriteLine($"PipeServer {_PipeName}: {ex.Message}");
                    Thread.Sleep(100);
                }
            }
            return null;
        }
    }
}
