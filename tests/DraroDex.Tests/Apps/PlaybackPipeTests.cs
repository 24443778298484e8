/*
 * Starts a PipeServer on a unique pipe name and collects every MessageReceivedEvent into a
 * BlockingCollection. It then sends commands through PipeClient instances and checks that each
 * arrives whole and in order. A second test writes and reads one frame with StreamString on memory
 * streams to pin down the byte layout.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.NamedPipesServerClient.Client;
using DraroDex.Plugins.OSS.NamedPipesServerClient.Server;
using Xunit;

namespace DraroDex.Tests.Apps
{
    /// <summary>
    /// The sample host drives the playback demo over the plug-in's named-pipe library: one client
    /// per command, the demo's server raising each framed message.
    /// </summary>
    public class PlaybackPipeTests
    {
        [Fact]
        public void CommandsFromSuccessiveClientsArriveWholeAndInOrder()
        {
            // A fresh name per run keeps this server from colliding with any other pipe.
            var pipeName = "apps-test-" + Guid.NewGuid().ToString("N");
            var server = new PipeServer(pipeName);
            // The event may fire on another thread; the blocking collection lets the test wait for
            // each message.
            var received = new BlockingCollection<string>();
            server.MessageReceivedEvent += (sender, args) => received.Add(args.Message);
            server.Start();
            try
            {
                // One client per command, as the host sends them, one right after the other.
                foreach (var command in new[] { "PlayPause", "Rewind|0.5", "Snapshot" })
                {
                    var client = new PipeClient(pipeName);
                    client.Start();
                    client.SendMessage(command);
                    client.Stop();
                }
                // Two framed messages over one connection stay apart.
                var twoInOne = new PipeClient(pipeName);
                twoInOne.Start();
                twoInOne.SendMessage("Next");
                twoInOne.SendMessage("Fast|2");
                twoInOne.Stop();

                foreach (var expected in new[] { "PlayPause", "Rewind|0.5", "Snapshot", "Next", "Fast|2" })
                {
                    // Waits up to 5000 ms per message, so a lost message fails the test instead of
                    // hanging it.
                    Assert.True(received.TryTake(out var message, 5000), "no message for " + expected);
                    Assert.Equal(expected, message);
                }
            }
            finally
            {
                // Stopping in finally releases the pipe even when an assertion fails.
                server.Stop();
            }
        }

        [Fact]
        public void FrameIsABigEndianLengthThenTheTextAndTheEndOfStreamReadsAsNull()
        {
            var stream = new MemoryStream();
            var written = new StreamString(stream).WriteStringToCpp("Fast|2");

            var bytes = stream.ToArray();
            // Six text bytes plus a two-byte big-endian length (0, 6) make the 8 bytes that
            // WriteStringToCpp reports.
            Assert.Equal(8, written);
            Assert.Equal(new byte[] { 0, 6, (byte)'F', (byte)'a', (byte)'s', (byte)'t', (byte)'|', (byte)'2' }, bytes);

            var reader = new StreamString(new MemoryStream(bytes));
            Assert.Equal("Fast|2", reader.ReadStringFromCpp());
            // With the stream exhausted, the next read returns null rather than throwing.
            Assert.Null(reader.ReadStringFromCpp());
        }
    }
}
