using System;

namespace DraroDex.Plugins.OSS.NamedPipesServerClient.Interfaces
{
    /// <summary>Data of a message that arrived over the pipe.</summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    /// <summary>The listening end: raises MessageReceivedEvent for each message a client sends.</summary>
    public interface ICommunicationServer
    {
        event EventHandler<MessageReceivedEventArgs> MessageReceivedEvent;

        void Start();

        void Stop();
    }

    /// <summary>The sending end: connects, sends messages, disconnects.</summary>
    public interface ICommunicationClient
    {
        void Start();

        void SendMessage(string message);

        void Stop();
    }
}
