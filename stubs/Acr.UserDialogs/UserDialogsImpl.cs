// Stand-in for Acr.UserDialogs: the headless dialogs. Each call is printed and logged; alerts are
// acknowledged at once, confirms and action sheets take their answers from UserDialogs' queues.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class UserDialogsImpl : IUserDialogs
    {
        private readonly object sync = new object();
        private bool isLoading;
        private string loadingTitle;

        /// <summary>True between ShowLoading and HideLoading.</summary>
        public bool IsLoading
        {
            get
            {
                lock (sync)
                {
                    return isLoading;
                }
            }
        }

        public string LoadingTitle
        {
            get
            {
                lock (sync)
                {
                    return loadingTitle;
                }
            }
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            UserDialogs.Record(new DialogRecord("alert", title, message, okText ?? "OK"));
            // Disposing this does nothing; in Acr.UserDialogs, disposing the returned value
            // dismisses the alert.
            return new Nothing();
        }

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            cancelToken?.ThrowIfCancellationRequested();
            Alert(message, title, okText);
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            cancelToken?.ThrowIfCancellationRequested();
            // Completes at once from the queue instead of waiting for a tap, as the real dialog
            // does.
            bool answer = UserDialogs.ConfirmAnswers.TryDequeue(out bool queued) ? queued : true;
            string pressed = answer ? okText ?? "OK" : cancelText ?? "Cancel";
            UserDialogs.Record(new DialogRecord("confirm", title, message, pressed));
            return Task.FromResult(answer);
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            cancelToken?.ThrowIfCancellationRequested();
            buttons = buttons ?? new string[0];
            string answer;
            if (!UserDialogs.ActionSheetAnswers.TryDequeue(out answer))
            {
                // With no queued answer, it picks the first button, then the destructive one, then
                // cancel; the real sheet waits for the user.
                answer = buttons.Length > 0 ? buttons[0] : destructive ?? cancel;
            }
            string choices = string.Join(", ", buttons.Concat(new[] { destructive, cancel }).Where(b => b != null));
            UserDialogs.Record(new DialogRecord("actionsheet", title, "[" + choices + "]", answer));
            return Task.FromResult(answer);
        }

        public IDisposable Toast(string message, TimeSpan? dismissTimer = null)
        {
            var config = new ToastConfig(message);
            if (dismissTimer.HasValue)
            {
                config.Duration = dismissTimer.Value;
            }
            return Toast(config);
        }

        public IDisposable Toast(ToastConfig config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }
            string where = $"{config.Position.ToString().ToLowerInvariant()}, {config.Duration.TotalMilliseconds:0} ms";
            UserDialogs.Record(new DialogRecord("toast", where, config.Message, null));
            return new Nothing();
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            lock (sync)
            {
                isLoading = true;
                loadingTitle = title;
            }
            // Nothing is drawn; the call only sets the flags and writes the log entry.
            UserDialogs.Record(new DialogRecord("loading", (maskType ?? MaskType.Black).ToString(), title, null));
        }

        public void HideLoading()
        {
            lock (sync)
            {
                if (!isLoading)
                {
                    return;
                }
                isLoading = false;
                loadingTitle = null;
            }
            UserDialogs.Record(new DialogRecord("hideloading", null, null, null));
        }

        public void ShowSuccess(string message, int timeoutMillis = 2000)
        {
            UserDialogs.Record(new DialogRecord("success", $"{timeoutMillis} ms", message, null));
        }

        private sealed class Nothing : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
