// Stand-in for Acr.UserDialogs: UserDialogs.Instance, plus the log of shown dialogs and the answer
// queues that a run or a test fills (an empty queue answers OK / the first option).
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        private static readonly object LogSync = new object();
        private static readonly List<DialogRecord> Entries = new List<DialogRecord>();

        public static IUserDialogs Instance { get; set; } = new UserDialogsImpl();

        /// <summary>Answers for ConfirmAsync, taken in order; empty means OK (true).</summary>
        public static ConcurrentQueue<bool> ConfirmAnswers { get; } = new ConcurrentQueue<bool>();

        /// <summary>Answers for ActionSheetAsync (the chosen button text), taken in order; empty means the first option.</summary>
        public static ConcurrentQueue<string> ActionSheetAnswers { get; } = new ConcurrentQueue<string>();

        /// <summary>A copy of every dialog shown so far, oldest first.</summary>
        public static IReadOnlyList<DialogRecord> Log
        {
            get
            {
                lock (LogSync)
                {
                    return Entries.ToArray();
                }
            }
        }

        public static void ClearLog()
        {
            lock (LogSync)
            {
                Entries.Clear();
            }
        }

        internal static void Record(DialogRecord record)
        {
            lock (LogSync)
            {
                Entries.Add(record);
            }
            System.Console.WriteLine(record.ToString());
        }
    }
}
