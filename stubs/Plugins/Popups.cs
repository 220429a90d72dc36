// Stand-in for the native popups plugin: the dialog is written to the log and its button pressed.
using System;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        public static void OpenAlertDialog(string title, string message, string cancel, Action onCancel)
        {
            Debug.Log("Alert dialog: " + title + " " + message + " [" + cancel + "]");
            onCancel?.Invoke();
        }
    }
}
