/*
 * An ordered list of level groups for one category that decides which groups a player may enter.
 * It reads the save's UnlockedGroups and FinishedLevels and the register's current level. The
 * position in Groups matters: a group can unlock because the group before it is fully finished.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu]
public class LevelOrder : ScriptableObject
{
    public List<LevelGroup> Groups;

    /// <summary>
    /// Returns the first group that is not purchasable and has at least one level whose IsTrivia is
    /// false, or null. For example, with Groups = [paid, free with only trivia levels, free with a
    /// normal level], the third group is returned.
    /// </summary>
    public LevelGroup FistFreeLevelGroup
    {
        get
        {
            for (int i = 0; i < Groups.Count; i++)
            {
                if (Groups[i].IsPurchasable)
                {
                    continue;
                }
                for (int j = 0; j < Groups[i].Levels.Count; j++)
                {
                    if (Groups[i].Levels[j].IsTrivia)
                    {
                        continue;
                    }
                    return Groups[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// True only for the last entry of FreeLevels in a purchasable group whose Id is not yet in
    /// UnlockedGroups. Once the group is bought, this always returns false.
    /// </summary>
    public bool IsLastFreeLevel(LevelGroup group, Level level)
    {              
        if (group.IsPurchasable && !GameManager.Instance.SlettersSaveGame.UnlockedGroups.Contains(group.Id))
        {                
            int index = group.FreeLevels.IndexOf(level);
            if (index == group.FreeLevels.Count - 1)
            {
                return true;
            }                
        }

        return false;
    }

    /// <summary>
    /// Checks in this order and stops at the first match: AwaysUnlocked, the free or purchased
    /// rules, EventSpecific, an explicit unlock, any finished level in Levels, being the first free
    /// group, and finally whether the previous group in Groups is fully finished.
    /// </summary>
    public bool IsUnlocked(LevelGroup group)
    {
        SaveGame save = GameManager.Instance.SlettersSaveGame;
        if(group.AwaysUnlocked)
        {
            return true;
        }
        Level level = LevelsRegister.Instance.CurrentLevel;
        // The free rule depends on LevelsRegister's current level. With a current level, the group
        // counts only if FreeLevels contains that level. With none, the group counts if it has any
        // free levels at all.
        if ((group.IsPurchasable && GameManager.Instance.SlettersSaveGame.UnlockedGroups.Contains(group.Id)) || (level!=null && group.FreeLevels.Contains(level)) || (level == null && group.FreeLevels.Count > 0))
        {
            return true;
        }
        if (group.EventSpecific)
        {
            return true;
        }
        if (save.UnlockedGroups.Contains(group.Id))
        {
            return true;
        }
        for (int i = 0; i < group.Levels.Count; i++)
        {
            if (save.FinishedLevels.Contains(group.Levels[i].Id))
            {
                return true;
            }
        }

        int index = Groups.IndexOf(group);
        LevelGroup firstGroup = FistFreeLevelGroup;
        if (firstGroup != null && firstGroup.Id == group.Id)
        {
            return true;
        }

        // An index of 0 means the group is first in the list, and -1 means it is not in the list.
        // Either way, no previous group exists, so the group stays locked.
        if (index <= 0)
        {
            return false;
        }
        // Every aggregated level of the previous group must be in FinishedLevels. A previous group
        // with no levels leaves this loop empty, so the result is true.
        for (int i = 0; i < Groups[index - 1].AggregatedLevels.Count; i++)
        {
            if (!save.FinishedLevels.Contains(Groups[index - 1].AggregatedLevels[i].Id))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// False for purchasable groups, for the last group, and when both this group and the next are
    /// always unlocked. Otherwise it returns true once every level in Levels (not the Free or Paid
    /// lists) is finished.
    /// </summary>
    public bool WillUnlockGroup(LevelGroup group)
    {
        if(group.IsPurchasable)
        {
            return false;
        }
        int index = Groups.IndexOf(group);
        if(index == Groups.Count-1)
        {
            return false;
        }
        if(group.AwaysUnlocked && Groups[index + 1].AwaysUnlocked)
        {
            return false;
        }
        SaveGame save = GameManager.Instance.SlettersSaveGame;
        for (int i = 0; i < group.Levels.Count; i++)
        {
            if (!save.FinishedLevels.Contains(group.Levels[i].Id))
            {
                return false;
            }
        }
        return true;
    }
}
