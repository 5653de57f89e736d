// Stand-in for Xamarin.Essentials: MainThread hands work to Xamarin.Forms' main-thread dispatch.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }
    }
}
