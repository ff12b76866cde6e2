/*
 * A persistent Unity component that builds, once in Awake, the per-category lists of groups and a
 * flattened play order of levels. Active seasonal event groups go before each category's regular
 * groups, and every level gets its LevelGroup back-reference set. The register tracks the current
 * and previous group and level through property setters. GetNextLevel walks the flattened order
 * from the current level, skipping paid levels that are still locked. GetNextLevelGroupToUnlock
 * reads the save's win and star records to choose which group to point the player at.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class LevelsRegister : AdvancedMonoBehaviour<LevelsRegister>
{
    public GroupCategory CurrentGroupCategory;

    private LevelGroup _currentLevelGroup;
    private Level _currentLevel;

    /// <summary>
    /// These are filled automatically by the CurrentLevelGroup and CurrentLevel setters.
    /// </summary>
    public LevelGroup PreviousLevelGroup;
    public Level PreviousLevel;

    /// <summary>
    /// Holds the flattened play order for each category. InnerLoadGroups fills it, and GetNextLevel
    /// reads it.
    /// </summary>
    private Dictionary<GroupCategory, List<Level>> _levels = new Dictionary<GroupCategory, List<Level>>();

    public LevelGroup CurrentLevelGroup
    {
        get { return _currentLevelGroup; }
        set
        {
            // The old value is recorded even when the same group is assigned again, so a repeated
            // assignment makes PreviousLevelGroup equal the current group.
            PreviousLevelGroup = _currentLevelGroup;
            _currentLevelGroup = value;
        }
    }

    public Level CurrentLevel
    {
        get { return _currentLevel; }
        set
        {
            PreviousLevel = _currentLevel;
            _currentLevel = value;
        }
    }



    /// <summary>
    /// Only LoadGroups assigns this property.
    /// </summary>
    public Dictionary<GroupCategory, List<LevelGroup>> LevelGroups { get; private set; }

    protected void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // Loading here means GroupCategories and SeasonalEventsRegister must already be available
        // when this component wakes.
        LoadGroups();
    }

    private void LoadGroups()
    {
        LevelGroups = new Dictionary<GroupCategory, List<LevelGroup>>();

        // Categories are loaded in the order Classic, Trivia, Riddles. Each call also adds that
        // category's key to _levels, and Dictionary.Add throws on a duplicate key, so the load can
        // run only once per instance.
        LevelGroups.Add(GroupCategory.Classic, InnerLoadGroups(GroupCategory.Classic, GroupCategories.Instance.Classic));
        LevelGroups.Add(GroupCategory.Trivia, InnerLoadGroups(GroupCategory.Trivia, GroupCategories.Instance.Trivia));
        LevelGroups.Add(GroupCategory.Riddles, InnerLoadGroups(GroupCategory.Riddles, GroupCategories.Instance.Riddles));
    }

    private List<LevelGroup> InnerLoadGroups(GroupCategory groupCategory, LevelOrder levelOrder)
    {
        // A missing order yields an empty group list and adds no _levels entry for that category.
        if (levelOrder == null)
        {
            return new List<LevelGroup>();
        }

        List<LevelGroup> result = new List<LevelGroup>();

        var levels = new List<Level>();

		// Introduces a temporaly level group
        var activeEvents = SeasonalEventsRegister.Instance.ActiveEvents[groupCategory];
        // Event groups are listed ahead of the regular groups. Only their Levels list is added,
        // not their FreeLevels or PaidLevels.
        for (var j = 0; j < activeEvents.Count; j++)
        {
            for (var l = 0; l < activeEvents[j].LevelGroups.Count; l++)
            {
                result.Add(activeEvents[j].LevelGroups[l]);
                for (var index = 0; index < activeEvents[j].LevelGroups[l].Levels.Count; index++)
                {
                    activeEvents[j].LevelGroups[l].Levels[index].LevelGroup =
                        activeEvents[j].LevelGroups[l];
                    levels.Add(activeEvents[j].LevelGroups[l].Levels[index]);
                }
            }
        }

		// Adds default levels

        for (int i = 0; i < levelOrder.Groups.Count; i++)
        {
            result.Add(levelOrder.Groups[i]);
            // Regular groups use AggregatedLevels, so free and paid levels join the play order.
            // The LevelGroup back-reference set here is what GetNextLevel later reads.
            for (int j = 0; j < levelOrder.Groups[i].AggregatedLevels.Count; j++)
            {
                levelOrder.Groups[i].AggregatedLevels[j].LevelGroup = levelOrder.Groups[i];
                levels.Add(levelOrder.Groups[i].AggregatedLevels[j]);
            }
        }

        _levels.Add(groupCategory, levels);

        return result;
    }

    /// <summary>
    /// The scan starts after the current level's index. IndexOf returns -1 for a null or unknown
    /// current level, so the scan then starts at 0. If nothing qualifies, it wraps to the first
    /// level, and First throws InvalidOperationException when the category has no levels.
    /// </summary>
    public Level GetNextLevel()
    {
        List<Level> levels = _levels[CurrentGroupCategory];
        int currentIndex = levels.IndexOf(CurrentLevel);
        for (int i = currentIndex + 1; i < levels.Count; i++)
        {
            var potentiallyLevelToUnlock = levels[i];
            var nextLevelGroup = potentiallyLevelToUnlock.LevelGroup;

            if (nextLevelGroup.IsPurchasable)
            { 
                var levelIndex = nextLevelGroup.AggregatedLevels.IndexOf(potentiallyLevelToUnlock);

                // A level is skipped when its group is locked and its aggregated index is past the
                // free count. For example, with 3 free levels, indices 0 to 2 are playable and
                // index 3 is skipped.
                if (!GameManager.Instance.SlettersSaveGame.UnlockedGroups.Contains(nextLevelGroup.Id) && levelIndex  > nextLevelGroup.FreeLevels.Count-1)
                {
                    continue;
                }

            }

            return levels[i];
        }
        return levels.First();
    }

    public LevelGroup GetNextLevelGroup()
    {
        var nextLevel = GetNextLevel();

        return nextLevel == null ? CurrentLevelGroup : nextLevel.LevelGroup;
    }

    /// <summary>
    /// Returns the current group while it can still be won, otherwise the first paid group of the current category that is not unlocked
    /// </summary>
    /// <returns></returns>
    public LevelGroup GetNextLevelGroupToUnlock()
    {
        // Collects the purchasable groups of the current category that are not yet unlocked, kept
        // in AllLevelGroups order.
        var nextPaidGroupToUnlock = AllLevelGroups().Where(g => (g.GroupCategory.Equals(CurrentGroupCategory))
            && g.IsPurchasable
            && !GameManager.Instance.SlettersSaveGame.UnlockedGroups.Contains(g.Id)
            ).ToList();

        // The always-unlocked groups of the current category.
        var alwaysUnlockedGroups = AllLevelGroups().Where(g => (g.GroupCategory.Equals(CurrentGroupCategory)) && g.AwaysUnlocked).ToList();
        
        // CurrentLevelGroup must be set. For an always-unlocked current group, winning any
        // always-unlocked group of the category counts as a win.
        var userWonFreeLevelGroup = GameManager.Instance.SlettersSaveGame.GroupsWon.ContainsKey(CurrentLevelGroup.Id) ||
               (CurrentLevelGroup.AwaysUnlocked && alwaysUnlockedGroups.Any(g => GameManager.Instance.SlettersSaveGame.GroupsWon.ContainsKey(g.Id)));

        if (userWonFreeLevelGroup)
        {
            return CurrentLevelGroup;
        }

        // The player stays on the current always-unlocked group while any level across those
        // groups has no entry in StarsLevels.
        if (CurrentLevelGroup.AwaysUnlocked)
        {
            var allLevelsInAlwaysUnlockedGroups = alwaysUnlockedGroups.SelectMany(g => g.AggregatedLevels).ToList();
            var haventWonPossibility = !allLevelsInAlwaysUnlockedGroups.TrueForAll(lvl => GameManager.Instance.SlettersSaveGame.StarsLevels.Contains(lvl.Id));
            if (haventWonPossibility)
            {
                return CurrentLevelGroup;
            }
        }
        

        // The same star check applies to a purchasable current group, looking only at its own
        // levels.
        if (CurrentLevelGroup.IsPurchasable)
        {
            var haventWonPossibility = !CurrentLevelGroup.AggregatedLevels.TrueForAll(lvl => GameManager.Instance.SlettersSaveGame.StarsLevels.Contains(lvl.Id));
            if (haventWonPossibility)
            {
                return CurrentLevelGroup;
            }
        }

        // With no locked paid group left, the current group is returned again.
        if (nextPaidGroupToUnlock.Count.Equals(0)) {
            return CurrentLevelGroup;
        }
        else
        {
            return nextPaidGroupToUnlock.First();
        }    
    }

    /// <summary>
    /// True only when the current level is first in its group's aggregated list and that group is
    /// not first in its category. A group missing from the category gives -1, which also yields
    /// false.
    /// </summary>
    public bool IsCurrentLevelFirstInGroup()
    {
        var groups = LevelGroups[CurrentGroupCategory];
        var answer = false;
        if (CurrentLevel != null && CurrentLevelGroup.AggregatedLevels.IndexOf(CurrentLevel) == 0 && groups.IndexOf(CurrentLevelGroup) > 0)
        {
            answer = true;
        }
        return answer;
    }

    /// <summary>
    /// Reads the three level orders directly, in the order Classic, Riddles, Trivia, so seasonal
    /// event groups are not included.
    /// </summary>
    public List<LevelGroup> AllLevelGroups()
    {
        return GroupCategories.Instance.Classic.Groups.Concat(
                  GroupCategories.Instance.Riddles.Groups.Concat(
                  GroupCategories.Instance.Trivia.Groups)).ToList();
    }

    /// <summary>
    /// Flattens each group's aggregated levels in the same group order.
    /// </summary>
    public List<Level> AllLevels()
    {
        return AllLevelGroups().SelectMany(g => g.AggregatedLevels).ToList();
    }
}
