/*
 * A Unity asset describing one level group: its identity, lock flags, colour theme and three level
 * lists. Groups that are not purchasable keep their levels in Levels. Purchasable groups split
 * theirs into FreeLevels and PaidLevels. AggregatedLevels flattens the three lists, and
 * ReleasedLevels picks which of them are playable from the save's UnlockedGroups.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class LevelGroup : AdvancedScriptableObject<LevelGroup>
{
    public int Id;
    public string Name;
    public int Score;
    public int StarScore;
    public GroupCategory GroupCategory;
    public Sprite Sprite;
    public bool Active;
    public bool Analytic = true;
    public bool EventSpecific;
    public bool AwaysUnlocked;
    public string Skin;
    public GameObject GameplayFaceTheme;

    public Color MainColor;
    public Color BrightnessColor;
    public Color ShadowStripeColor;
    public Color DarkBackgroundColor;

    public Color ButtonVolumeColor;
    public Color ButtonSurfaceColor;
    public Color ButtonIconColor;
    public Color ButtonLevelBackgroundColor;

    public Color PieceEmptySpacesColor;
    public Color PieceDotsColor;
    public Color PieceCloudSurfaceColor;
    public Color PieceCloudTextColor;
    public Color PieceStoneSurfaceColor;

    public Color ExtraTextColor;
    public Color SwapButtonSurface;
    public Color SwapButtonTextColor;

    /// <summary>
    /// HideInInspector only hides these public fields in the Unity inspector; Unity still
    /// serializes them with the asset.
    /// </summary>
    [HideInInspector]
    public List<Level> Levels;

    public bool IsPurchasable;
    [HideInInspector]
    public string ProductName;
    [HideInInspector]
    public string ProductPromoName;
    [HideInInspector]
    public List<Level> FreeLevels;
    [HideInInspector]
    public List<Level> PaidLevels;
    public LevelDifficultyOption Difficulty;

    /// <summary>
    /// Builds a new list on every get, with Levels first, then FreeLevels, then PaidLevels. A
    /// caller that indexes this property inside a loop rebuilds it on each access, and an index
    /// into it is only meaningful against this order.
    /// </summary>
    public List<Level> AggregatedLevels
    {
        get
        {
            List<Level> aggregatedLevels = new List<Level>();
            aggregatedLevels.AddRange(Levels);
            aggregatedLevels.AddRange(FreeLevels);
            aggregatedLevels.AddRange(PaidLevels);

            return aggregatedLevels;
        }
    }

    [HideInInspector]
    public List<Level> ReleasedLevels
    {
        get
        {
            // A purchasable group gives every level once its Id is in UnlockedGroups, and only
            // FreeLevels before that. Any other group gives just Levels, so its Free and Paid
            // lists are ignored here.
            if (IsPurchasable)
            {
                
                if (GameManager.Instance.SlettersSaveGame.UnlockedGroups.Contains(Id))
                {
                    return AggregatedLevels;
                }
                return FreeLevels;
            }
            
            return Levels;
        }
    }

    /// <summary>
    /// The values start at 1, so an unset field holding 0 matches no named option.
    /// </summary>
    public enum LevelDifficultyOption
    {
        EASY = 1,
        MEDIUM = 2,
        HARD = 3,
    }
}
