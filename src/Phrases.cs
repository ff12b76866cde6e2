/*
 * An asset listing serializable phrases, each holding a text and its author.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Phrase
{
    public string Text;

    public string Author;
}

[CreateAssetMenu]
public class Phrases : AdvancedScriptableObject<Phrases>
{
    public List<Phrase> List;
}
