/*
 * Tracks in a static dictionary which tutorial states are done, alongside two static flags. The
 * state lasts as long as the loaded class, and ResetAllEvents clears every entry at once.
 */
using UnityEngine;
using System.Collections.Generic;

public static class TutorialProgress
{
    private static Dictionary<TutorialState, bool> eventDic = new Dictionary<TutorialState, bool>();

    public static bool TutorialInProgress { get; set; }
    public static bool IsInDevMode { get; set; }

    /// <summary>
    /// An unknown state is added as false, so even a query grows the dictionary.
    /// </summary>
    public static bool IsEventCompleted(TutorialState tutorialState)
    {
        if (eventDic.ContainsKey(tutorialState))
        {
            return eventDic[tutorialState];
        }
        else
        {
            eventDic.Add(tutorialState, false);
            return false;
        }
    }

    public static void MarkEventAsCompleted(TutorialState tutorialState)
    {
        if (eventDic.ContainsKey(tutorialState))
        {
            eventDic[tutorialState] = true;
        }
        else
        {
            eventDic.Add(tutorialState, true);
        }
    }

    public static void ResetAllEvents()
    {
        eventDic.Clear();
    }
}
