/*
 * One tutorial step's camera focus point and player start transform.
 */
using UnityEngine;

[System.Serializable]
public struct TutorialModule
{
    public Transform tutorialFocusPoint;
    public Transform startPosition;

}
