// Stand-in for Acr.UserDialogs: the settings of a toast (message, how long, top or bottom).
using System;

namespace Acr.UserDialogs
{
    public enum ToastPosition
    {
        Bottom,
        Top
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }

        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(3);

        public ToastPosition Position { get; set; } = ToastPosition.Bottom;
    }
}
