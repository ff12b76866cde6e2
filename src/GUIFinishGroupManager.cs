/*
 * Handles the end of a level group. Start decides whether Next is shown, sets the star phrase,
 * records the finished group as won and the next group as unlocked, then saves remotely. The same
 * GoToNextLevel is handed to the advertising manager for all three of its callbacks. It moves the
 * register to the first level of the next group and then takes one of three paths: MainMenu if the
 * tutorial was unfinished, the Like scene if a rating prompt is allowed, or the Words scene
 * otherwise.
 */
using System.Linq;
using UnityEngine;
using Spine.Unity;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GUIFinishGroupManager : GUIFinishLevelManager
{
    /// <summary>
    /// Evaluated once when the component is created, so Start and GoToNextLevel always use the same
    /// group.
    /// </summary>
    private LevelGroup nextLevelGroup = LevelsRegister.Instance.GetNextLevelGroupToUnlock();

    protected void Start()
    {
        if (LevelsRegister.Instance.CurrentLevelGroup != null && AnimationBuddy != null)
        {
            AnimationBuddy.AnimationState.AddAnimation(0, "celebrating", true, 0);
            AnimationBuddy.Skeleton.SetSkin(nextLevelGroup.Skin);
        }

        if (LevelsRegister.Instance.CurrentLevelGroup != null)
        {
            // Next is hidden only when this is not an unlock screen, the current group is locked
            // in its category's order, and the next group is missing or also locked. It is also
            // hidden when no current group is set.
            if (!IsUnlockScreen && !GroupCategories.Instance.GetLevelOrder(LevelsRegister.Instance.CurrentLevelGroup.GroupCategory).IsUnlocked(LevelsRegister.Instance.CurrentLevelGroup))
            {
                if (nextLevelGroup == null
                    || !GroupCategories.Instance.GetLevelOrder(nextLevelGroup.GroupCategory).IsUnlocked(nextLevelGroup))
                {
                    NextButton.SetActive(false);
                }
            }
        }
        else
        {
            NextButton.SetActive(false);
        }

        AdvertisingManager.Instance.SetDelegate(GoToNextLevel, GoToNextLevel, GoToNextLevel);
        _conf = GameConfiguration.Instance;
        PhraseText.text = string.Format("You got all {0} stars!", LevelsRegister.Instance.CurrentLevelGroup.AggregatedLevels.Count);

        //verifying unlocked/won/etc settings
        if (LevelsRegister.Instance.CurrentLevelGroup.AwaysUnlocked)
        {
            List<LevelGroup> groups = LevelsRegister.Instance.AllLevelGroups()
                .Where(g => g.GroupCategory.Equals(LevelsRegister.Instance.CurrentGroupCategory) && g.AwaysUnlocked)
                .ToList();
            groups.ForEach(g =>
            {
                GameManager.Instance.SlettersSaveGame.GroupsWon.Add(g.Id, nextLevelGroup.Id);
            });
        }
        else
        {
            GameManager.Instance.SlettersSaveGame.GroupsWon.Add(
            LevelsRegister.Instance.CurrentLevelGroup.Id, nextLevelGroup.Id);
        }
        GameManager.Instance.SlettersSaveGame.UnlockedGroups.Add(nextLevelGroup.Id);
        GameManager.Instance.RemoteSaveGame();
    }

    protected void GoToNextLevel()
    {
        LevelsRegister.Instance.CurrentLevelGroup = nextLevelGroup;
        LevelsRegister.Instance.CurrentLevel = nextLevelGroup.AggregatedLevels.First();
        Observer.OnButtonOnUI(this);
        _hidden = true;
        AdvertisingManager.Instance.UnLoad();

        if (GameManager.Instance.ShowNotificationPopup())
        {
            ShowPopUp("Start each day with a positive thought!");
        }
        // The tutorial flag is saved locally before MainMenu loads, so the tutorial path is taken
        // only once.
        if (!GameManager.Instance.SlettersSaveGame.HasFinishedTutorial)
        {
            GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = true;
            GameManager.Instance.LocalSaveGame();
            SceneManager.LoadScene("MainMenu");
        }
        else if (GameManager.Instance.CanShowRate())
        {
            // Moves the background to 0 over 0.6 seconds with a linear ease before the Like scene
            // is added.
            Observer.OnBackgroundGoToCoordinate(this, 0, true, 0, 0.6f, Ease.Linear, null);
            if (FootGap != null)
            {
                FootGap.gameObject.SetActive(false);
            }
            Observer.LoadSceneAttachment += OnLoadSceneAttachmentTransitionToLikeScene;
            SceneManager.LoadScene("Like", LoadSceneMode.Additive);
        }
        else
        {
            Observer.LoadSceneAttachment += OnLoadSceneAttachmentTransitionToWordsScene;
            SceneManager.LoadScene("Words", LoadSceneMode.Additive);
            // The one-frame wait in InnerGoToNextLevel lets the additive Words scene load before
            // the attachment event is raised.
            StartCoroutine(InnerGoToNextLevel());
        }

    }
}
