using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Common;

namespace ToolControlSystem
{
    /// <summary>
    /// Runs work for the layout editor. These hosts have no UI dispatcher, so UI work runs on the
    /// calling thread.
    /// </summary>
    public static class BaseThreadHelper
    {
        /// <summary>
        /// Runs the action; what it throws reaches the caller.
        /// </summary>
        public static void LaunchOnUIThreadWithExceptionsOnCallingThread(Action action)
        {
            action();
        }

        /// <summary>
        /// Runs the action as a background task and logs what it throws.
        /// </summary>
        public static Task BackgroundTaskWithExceptionLoggingAsync(Action action)
        {
            return Task.Run(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Log.Write(e);
                }
            });
        }

        public static void RefreshOnUIThread(ICollectionView view, bool refresh)
        {
            if (refresh)
                view?.Refresh();
        }
    }
}
