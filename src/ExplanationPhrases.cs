using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scriptable object that holds all phrases from the 	explanation scene.
/// </summary>
[CreateAssetMenu]
public class ExplanationPhrases : AdvancedScriptableObject<ExplanationPhrases>
{
    /// <summary>
    /// All phrases from the explanation scene.
    /// </summary>
    public List<string> Phrases;
}
