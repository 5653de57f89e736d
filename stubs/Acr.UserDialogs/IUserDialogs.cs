// Stand-in for Acr.UserDialogs: the dialogs the app shows through UserDialogs.Instance.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    /// <summary>
    /// Acr.UserDialogs' own interface also has prompt, login and date and time dialogs.
    /// </summary>
    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);

        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);

        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);

        IDisposable Toast(string message, TimeSpan? dismissTimer = null);

        IDisposable Toast(ToastConfig config);

        void ShowLoading(string title = null, MaskType? maskType = null);

        void HideLoading();

        void ShowSuccess(string message, int timeoutMillis = 2000);
    }
}
