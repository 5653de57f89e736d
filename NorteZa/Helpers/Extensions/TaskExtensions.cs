using System;
using System.Threading.Tasks;

namespace NorteZa.Helpers.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Safely fire an async Task without blocking the current thread.
        /// </summary>
        /// <param name="task">The asynchronous Task to be awaited and handled.</param>
        /// <param name="returnToCallingContext">If set to <c>true</c> return to calling context.</param>
        /// <param name="onEx">Delegate for handling an error being thrown by the Task (optional).</param>
        public static async void SafelyFireTask(this Task task, bool returnToCallingContext, Action<Exception> onEx = null)
        {
            try
            {
                // Passing false lets the continuation run on a pool thread, so onEx must not touch
                // the UI then.
                await task.ConfigureAwait(returnToCallingContext);
            }
            catch (Exception ex)
            {
                onEx?.Invoke(ex);
            }
        }
    }
}
