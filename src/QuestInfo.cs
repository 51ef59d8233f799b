/*
 * Serializable data that pairs three quest types, A to C, with one amount each.
 */
using UnityEngine;

[System.Serializable]
public class QuestInfo
{
    public QuestType questTypeA;
    public int amountA;
    public QuestType questTypeB;
    public int amountB;    
    public QuestType questTypeC;
    public int amountC;
}
