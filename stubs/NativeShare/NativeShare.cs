// Stand-in for the native share dialog (NativeShare.OpenNativeShareDialog): prints the text that would be shared.
using System;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    public static void OpenNativeShareDialog(string text)
    {
        Console.Out.WriteLine("[NativeShare] " + text);
    }
}
