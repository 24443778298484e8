using System.Collections.Concurrent;
using System.Threading;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// Cancellation sources by name, so a task started again cancels the run it replaces.
    /// </summary>
    public sealed class MultipleTasksCancellationTokenSet
    {
        private static readonly ConcurrentDictionary<string, MultipleTasksCancellationTokenSet> Sets =
            new ConcurrentDictionary<string, MultipleTasksCancellationTokenSet>();

        private CancellationTokenSource _source = new CancellationTokenSource();

        private MultipleTasksCancellationTokenSet()
        {
        }

        public CancellationToken Token => _source.Token;

        public static MultipleTasksCancellationTokenSet Get(string id)
        {
            return Sets.GetOrAdd(id, _ => new MultipleTasksCancellationTokenSet());
        }

        /// <summary>
        /// Cancels the tasks started under the current token and starts a new one.
        /// </summary>
        public CancellationToken Restart()
        {
            var previous = Interlocked.Exchange(ref _source, new CancellationTokenSource());
            previous.Cancel();
            previous.Dispose();
            return _source.Token;
        }
    }
}
