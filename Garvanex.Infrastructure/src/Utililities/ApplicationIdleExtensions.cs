using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// Waiting for the message loop of the calling (UI) thread to run out of work.
    /// </summary>
    public static class ApplicationIdleExtensions
    {
        /// <summary>
        /// Completes at the next Application.Idle of the calling thread; is cancelled with the token.
        /// </summary>
        public static Task WaitApplicationIdleAsync(this CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();
            if (cancellationToken.IsCancellationRequested)
            {
                tcs.SetCanceled();
                return tcs.Task;
            }

            CancellationTokenRegistration registration = default;
            EventHandler handler = null;
            handler = (s, e) =>
            {
                Application.Idle -= handler;
                registration.Dispose();
                tcs.TrySetResult(true);
            };
            Application.Idle += handler;
            registration = cancellationToken.Register(() =>
            {
                Application.Idle -= handler;
                tcs.TrySetCanceled();
            });
            return tcs.Task;
        }

        /// <summary>
        /// True when the task ran to its end, false when it was cancelled.
        /// </summary>
        public static async Task<bool> WaitCompleteAsync(this Task task)
        {
            try
            {
                await task.ConfigureAwait(true);
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
        }
    }
}
