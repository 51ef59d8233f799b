/*
 * Records run results. TrackTime bundles the row reached, the coins collected and the seconds of
 * one run, and DiscoMondo keeps these in a serialized list. AddNewTrackTime appends a result and
 * then calls OnUpdate if anything is subscribed, while ClearTrackTimes empties the list without
 * calling it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the result of a single run.
/// </summary>
[Serializable]
public struct TrackTime
{
    public int rowReached;
    public int coinsCollected;
    public int seconds;
    
    public TrackTime(int _rowReached, int _coinsCollected, int _seconds)
    {
        rowReached = _rowReached;
        coinsCollected = _coinsCollected;
        seconds = _seconds;
    }
}

public class DiscoMondo : ScriptableObject
{
    public Action OnUpdate;
    [SerializeField] private List<TrackTime> trackTimes = new List<TrackTime>();

    /// <summary>
    /// Returns the live list rather than a copy, so changes made through it skip OnUpdate.
    /// </summary>
    public List<TrackTime> TrackTimes {
        get { return trackTimes;}
    }
    
    public void AddNewTrackTime(TrackTime trackTime)
    {
        trackTimes.Add(trackTime);
        
        if (OnUpdate != null)
        {
            OnUpdate();
        }
    }
    
    public void ClearTrackTimes()
    {
        trackTimes.Clear();        
    }

}
