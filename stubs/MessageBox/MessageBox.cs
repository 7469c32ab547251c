// Stand-in for the publisher SDK's message box (MessageBox): it draws nothing, the tip is a log line.
using System;
using UnityEngine;

public static class MessageBox
{
    public static void ShowTip(string message, string button, Action onClose)
    {
        Debug.Log("MessageBox: " + message + " [" + button + "]");
    }
}
