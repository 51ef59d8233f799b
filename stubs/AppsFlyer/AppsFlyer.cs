// Stand-in for the AppsFlyer SDK (AppsFlyer.trackRichEvent): each event is printed as one line; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AppsFlyer : MonoBehaviour
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Console.Out.WriteLine("[AppsFlyer] " + eventName + " {" + string.Join(", ", eventValues.Select(kv => kv.Key + "=" + kv.Value)) + "}");
    }
}
