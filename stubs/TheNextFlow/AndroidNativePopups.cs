// Stand-in for the device's native toast popup: the toast is written to the console and kept.
using System.Collections.Generic;

namespace TheNextFlow.UnityPlugins
{
    public static class AndroidNativePopups
    {
        public enum ToastDuration { LENGTH_SHORT, LENGTH_LONG }

        // Stand-in only: the toasts shown, in order.
        public static readonly List<string> shown = new List<string>();

        static AndroidNativePopups() { UnityEngine.Host.cleared += shown.Clear; }

        public static void OpenToast(string message, ToastDuration duration)
        {
            System.Console.WriteLine("Toast: " + message);
            shown.Add(message);
        }
    }
}
