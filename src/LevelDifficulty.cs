/*
 * An asset holding a list of difficulty strings, which can be created from Unity's Create menu.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class LevelDifficulty : AdvancedScriptableObject<LevelDifficulty> 
{    
    public List<string> Difficulty;
    
    public LevelDifficulty()
    {
    }
}
