using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Garvanex.Infrastructure.Extensions
{
    /// <summary>
    /// Moves the rest of an async method off the calling (UI) thread: <c>await ContextSwitcher.SwitchToThreadPool();</c>
    /// </summary>
    public static class ContextSwitcher
    {
        public static ThreadPoolAwaiter SwitchToThreadPool() => new ThreadPoolAwaiter();

        public struct ThreadPoolAwaiter : INotifyCompletion
        {
            public ThreadPoolAwaiter GetAwaiter() => this;

            /// <summary>
            /// Already on a pool thread with no synchronization context: the method goes on where it is.
            /// </summary>
            public bool IsCompleted => Thread.CurrentThread.IsThreadPoolThread && SynchronizationContext.Current == null;

            public void OnCompleted(Action continuation) => ThreadPool.QueueUserWorkItem(_ => continuation());

            /// <summary>
            /// The switch has no result to hand back.
            /// </summary>
            public void GetResult()
            {
            }
        }
    }
}
