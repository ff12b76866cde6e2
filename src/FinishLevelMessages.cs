/*
 * Holds end-of-level messages with their sounds and returns one at random; the int form of
 * Random.Range excludes its maximum, so the index runs from 0 to Count minus 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class FinishLevelMessage
{
    public string Message;
    public AudioClip Sound;
}

[CreateAssetMenu]
public class FinishLevelMessages : AdvancedScriptableObject<FinishLevelMessages>
{
    public List<FinishLevelMessage> Messages;

    public FinishLevelMessage GetRandomMessage()
    {
        return Messages[Random.Range(0, Messages.Count)];
    }
}
