/*
 * Runs a rate prompt scene. Like stores the rating in the save and calls RateUtil.Rate. Dislike
 * plays a sad animation and, after a delay, opens a popup asking for a reason, with Yes (saves
 * that a reason was sent and sends an email) and No. The answer paths end in GoToNextLevel, which
 * subscribes to LoadSceneAttachment, hides the fade panel and loads Words additively. The handler
 * parents the delivered panel under MainPanel and tweens MainPanel into place. Awake raises
 * LoadSceneAttachment with this scene's MainPanel, and the buddy animation falls back to "waiting"
 * whenever one completes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GUILikeManager : MonoBehaviour
{
    public RectTransform MainPanel;

    public SkeletonGraphic AnimationBuddy;

    /// <summary>
    /// Set by Like and Dislike; Update reads it so Escape starts a Dislike only when no answer has
    /// been given yet.
    /// </summary>
    private bool _answered;
    /// <summary>
    /// Stays null until OpenPopUpDislike's delay has passed; once set, Escape closes this popup
    /// instead of answering.
    /// </summary>
    private Popup _dislikePopup;
    /// <summary>
    /// Once true, every later Escape is ignored.
    /// </summary>
    private bool _goingHome;

    // Use this for initialization
    protected void Awake()
    {
        InitializeScene();
    }

    protected void OnDisable()
    {
        Observer.LoadSceneAttachment -= OnLoadSceneAttachmentHandler;
        AnimationBuddy.AnimationState.Complete -= CompleteAnimationBuddy;
    }

    protected void OnEnable()
    {
        // The Spine animation state may not exist yet when the component is enabled; in that case
        // no Complete handler is added.
        if (AnimationBuddy == null || AnimationBuddy.AnimationState == null)
        {
            return;
        }
        AnimationBuddy.AnimationState.Complete += CompleteAnimationBuddy;
    }

    protected void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape))
        {
            return;
        }

        if (_goingHome)
        {
            return;
        }

        // _answered is set by both Like and Dislike, so this branch runs at most once. The popup
        // is assigned only after a delay, and an Escape in that gap falls to the last branch.
        if (!_answered && _dislikePopup == null)
        {
            _answered = true;
            Dislike();
        }
        else if (_dislikePopup != null)
        {
            // Closing the popup hides the fade panel, then loads Words after the popup close
            // duration; _goingHome is set inside the close callback.
            GameConfiguration conf = GameConfiguration.Instance;
            _dislikePopup.Close(() =>
            {
                Observer.OnHideFadePanel(this, conf.PopupFadePanelOutAnimationDuration, conf.PopupFadePanelOutAnimationEase, true, null);
                StartCoroutine(GoToNextLevel(GameConfiguration.Instance.PopupAnimationCloseDuration));
                _goingHome = true;
            });
        }
        else
        {
            // Reached when an answer exists but no popup does, such as during Like's delay or the
            // gap before the dislike popup appears; Escape is then only blocked from here on.
            _goingHome = true;
        }
    }

    public void OnButtonDislikeClickHandler()
    {
        AnalyticManager.Instance.Track(new EventToTrack
        {
            Event = "REVIEW",
            Tag= "REVIEW",
            Parameters = new Dictionary<string, object>
            {
                {"ANSWER", "NO"}
            },
            Unique =false
        });
        // The button path does not check _answered; Dislike sets it itself.
        Dislike();
    }

    public void OnButtonLikeClickHandler()
    {
        AnalyticManager.Instance.Track(new EventToTrack
        {
            Event = "REVIEW",
            Tag = "REVIEW",
            Parameters = new Dictionary<string, object>
            {
                {"ANSWER", "YES"}
            },
            Unique = false
        });
        Like();
    }

    private void OnLoadSceneAttachmentHandler(object sender, Observer.LoadSceneAttachmentEventArgs args)
    {
        TransitionToWordsScene(args.PanelToAttach);
    }

    private void InitializeScene()
    {
        Observer.OnLoadSceneAttachment(this, MainPanel, false);
    }

    private void FinalizeScene()
    {
        SceneManager.LoadScene("Words");
    }

    public void Like()
    {
        _answered = true;
        // AddAnimation queues "happy" after the current entry on track 0, and
        // CompleteAnimationBuddy then queues "waiting" after it.
        AnimationBuddy.AnimationState.AddAnimation(0, "happy", false, 0);
        GameManager.Instance.SlettersSaveGame.Rated = true;
        GameManager.Instance.LocalSaveGame();
        RateUtil.Rate();
        // The wait before loading reuses the popup open delay, so the happy animation has that
        // long on screen.
        StartCoroutine(GoToNextLevel(GameConfiguration.Instance.PopupAnimationDelayOpenDuration));
    }

    private void Dislike()
    {
        _answered = true;
        AnimationBuddy.AnimationState.AddAnimation(0, "sad", false, 0);

        List<PopupButton> buttons = new List<PopupButton>
        {
            new PopupButton
            {
                Text = "Yes",
                Prefab = GameConfiguration.Instance.PopupButtonPrefab,
                Action = popup =>
                {
                    popup.Close(() =>
                    {
                        GameManager.Instance.SlettersSaveGame.RateDislikeReasonSent = true;
                        GameManager.Instance.LocalSaveGame();
                        EmailUtil.SendEmail("");
                        StartCoroutine(GoToNextLevel(GameConfiguration.Instance.PopupAnimationCloseDuration));
                    });
                }
            },
            new PopupButton
            {
                Text = "No",
                Prefab = GameConfiguration.Instance.PopupButtonPrefab,
                Action = popup =>
                {
                    popup.Close(() =>
                    {
                        StartCoroutine(GoToNextLevel(GameConfiguration.Instance.PopupAnimationCloseDuration));
                    });
                }
            }
        };

        StartCoroutine(OpenPopUpDislike(buttons));
    }

    private IEnumerator OpenPopUpDislike(List<PopupButton> buttons)
    {
        GameConfiguration conf = GameConfiguration.Instance;
        yield return new WaitForSeconds(conf.PopupAnimationDelayOpenDuration);
        // Assigning the popup only here is what lets Escape switch from answering to closing it.
        _dislikePopup = PopupManager.Instance.CreatePopup("Could you please tell us what is wrong with your experience?", buttons.ToArray());
    }

    private IEnumerator GoToNextLevel(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameConfiguration conf = GameConfiguration.Instance;
        // The handler is subscribed only here, right before Words loads, so the attachment raised
        // by this scene's own Awake never reaches it.
        Observer.LoadSceneAttachment += OnLoadSceneAttachmentHandler;
        Observer.OnHideFadePanel(this, conf.PopupFadePanelOutAnimationDuration, conf.PopupFadePanelOutAnimationEase, true, null);
        SceneManager.LoadScene("Words", LoadSceneMode.Additive);
    }

    private void TransitionToWordsScene(RectTransform panelToAttach)
    {
        // Without a panel to attach or a MainPanel, nothing is parented and no tween runs.
        if (panelToAttach == null)
        {
            return;
        }
        if (MainPanel == null)
        {
            return;
        }
        GameConfiguration conf = GameConfiguration.Instance;
        panelToAttach.SetParent(MainPanel, false);
        // Places the attached panel one MainPanel height below, e.g. a 1920-tall MainPanel puts it
        // at y -1920 in MainPanel's space; as a child it moves with MainPanel when the tween
        // drives MainPanel's y to 0.
        panelToAttach.anchoredPosition = new Vector2(0, -MainPanel.rect.height);
        // The getter casts to Vector3 for DOTween.To, and the setter writes back into the Vector2
        // position; x stays at the value read when the tween is created.
        DOTween.To(() => (Vector3)MainPanel.anchoredPosition, x => MainPanel.anchoredPosition = x, new Vector3(MainPanel.anchoredPosition.x, 0, 0), conf.FinishLevelSceneAnimationOutDuration)
            .SetDelay(conf.FinishLevelSceneAnimationOutDelay)
            .SetEase(conf.FinishLevelSceneAnimationOutEase);
    }

    private void CompleteAnimationBuddy(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // "waiting" is non-looping, so its own completion queues another "waiting" with no delay,
        // keeping the idle cycle going on track 0.
        state.AddAnimation(0, "waiting", false, 0);
    }
}
