/*
 * An asset describing a seasonal event: its start and end dates are stored as separate day, month
 * and year fields hidden from the inspector. It also holds a category, an active flag, a home
 * theme and level groups.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class SeasonalEvent : AdvancedScriptableObject<SeasonalEvent>
{
    [HideInInspector]
    public int InitialDay;
    [HideInInspector]
    public int InitialMonth;
    [HideInInspector]
    public int InitialYear;
    [HideInInspector]
    public int FinalDay;
    [HideInInspector]
    public int FinalMonth;
    [HideInInspector]
    public int FinalYear;

    public GroupCategory GroupCategory;

    public bool Active;

    public GameObject HomeSceneTheme;

    [HideInInspector]
    public List<LevelGroup> LevelGroups;
}
