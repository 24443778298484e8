using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Garvanex.Shell.Helpers
{
    public static class TaskHelpers
    {
        /// <summary>
        /// Lets a task run on unobserved: its cancellation by <paramref name="cancellationToken"/> is
        /// expected and dropped; any other failure is passed to the UI thread's exception handler.
        /// </summary>
        public static async void SwallowCancellation(Task task, CancellationToken cancellationToken)
        {
            try
            {
                await task;
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                Trace.TraceInformation("Task {0} was cancelled.", task.Id);
            }
        }
    }
}
