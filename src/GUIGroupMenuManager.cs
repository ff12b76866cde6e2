/*
 * Runs the level-group selection screen. Start takes each group's prebuilt button from
 * GameManager, parents it into the scrolling content and plays a staggered fly-in. Observer events
 * then scroll to a focused group, fill the initial-words panel for the current level and react to
 * the additively loaded Gameplay scene. Home or Escape plays the exit animation and then loads
 * MainMenu. Purchases go through IAPStoreManager events, and a completed purchase animates that
 * group's locked levels open. Several flags block repeated input while a transition or focus is
 * active.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using DG.Tweening;

public class GUIGroupMenuManager : MonoBehaviour
{
    public Canvas Canvas;
    public RectTransform LevelGroupPanel;
    public RectTransform LevelGroupPanelContent;
    public ScrollRect LevelGroupPanelScrollRect;
    public RectTransform InitialWordsPanel;
    public RectTransform TopBar;
    public Text NumberOfWordsText;
    public Text ExplanationPhraseText;
    public RectTransform Courtain01;
    public RectTransform Courtain02;
    public Text TriviaPhrase;

    /// <summary>
    /// Cached once in Awake from the InitialWordsPanel RectTransform and used only to apply the
    /// current group's colors.
    /// </summary>
    private InitialWordsPanel _initialWordsPanel;
    private bool _playButtonClicked;
    private bool _homeButtonClicked;
    /// <summary>
    /// Set when a group is focused and cleared by the reposition event; while it is true, Escape
    /// does nothing.
    /// </summary>
    private bool _focused;
    private GameConfiguration _conf;

    private bool _goingHome;

    #region Monobehaviour

    protected void Awake()
    {
        _conf = GameConfiguration.Instance;
        _initialWordsPanel = InitialWordsPanel.GetComponent<InitialWordsPanel>();
    }

    protected void Start()
    {
        Setup(LevelsRegister.Instance.CurrentGroupCategory);
    }

    protected void OnEnable()
    {
        Observer.FocusLevelGroupButton += OnFocusLevelGroupButtonHandler;
        Observer.RepositionLevelGroupSelectionButton += OnRepositionLevelGroupSelectionButtonHandler;
        Observer.ShowInitialWordsPanel += OnShowInitialWordsPanelHandler;
        Observer.GameplaySceneLoaded += OnGameplaySceneLoadedHandler;
        IAPStoreManager.Instance.OnStorePurchaseComplete += OnPurchaseComplete;
        IAPStoreManager.Instance.OnStorePurchaseFailed += OnPurchaseFailed;
    }

    protected void OnDisable()
    {
        Observer.FocusLevelGroupButton -= OnFocusLevelGroupButtonHandler;
        Observer.RepositionLevelGroupSelectionButton -= OnRepositionLevelGroupSelectionButtonHandler;
        Observer.ShowInitialWordsPanel -= OnShowInitialWordsPanelHandler;
        Observer.GameplaySceneLoaded -= OnGameplaySceneLoadedHandler;
        IAPStoreManager.Instance.OnStorePurchaseComplete -= OnPurchaseComplete;
        IAPStoreManager.Instance.OnStorePurchaseFailed -= OnPurchaseFailed;
    }

    protected void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape)) { return; }

        // Escape is ignored once any exit has started, whether from Escape or from the Home
        // button.
        if (_goingHome || _homeButtonClicked) { return; }

        if (_focused) { return; }

        _goingHome = true;

        GoHome();
    }
    #endregion

    #region Event Handlers

    private void OnFocusLevelGroupButtonHandler(object sender, Observer.FocusLevelGroupButtonEventArgs args)
    {
        FocusLevelGroupButton(args.Button);
    }

    private void OnRepositionLevelGroupSelectionButtonHandler(object sender, Observer.RepositionLevelGroupSelectionButtonEventArgs args)
    {
        RepositionLevelGroupSelectionButtons(args.Button);
    }

    private void OnShowInitialWordsPanelHandler(object sender, Observer.ShowInitialWordsPanelEventArgs args)
    {
        ShowInitialWordsPanel(args.Position);
    }

    private void OnGameplaySceneLoadedHandler(object sender, System.EventArgs args)
    {
        GameplaySceneLoaded();
    }

    #endregion

    #region UI Events

    public void OnPlayLevelButtonClick()
    {
        // This flag is never reset here, so only the first click adds the Gameplay scene while
        // this object lives.
        if(_playButtonClicked) { return; }

        _playButtonClicked = true;  

        Observer.OnButtonOnUI(this);      

        GoGamePlay();
    }

    public void OnHomeButtonClick()
    {
        if (_homeButtonClicked || _goingHome) { return; }

        _homeButtonClicked = true;  

        Observer.OnButtonOnUI(this);

        GoHome();
    }

    /// <summary>
    /// Only network reachability is checked here. Offline shows a popup without the fade panel.
    /// Online shows the fade panel first, and the store events decide what follows.
    /// </summary>
    public void OnPurchase(string productID)
    {
        if (!Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            OnShowFadePanel();
            IAPStoreManager.Instance.InitiatePurchase(productID);
        }
        else
        {
            ShowPopUp("Sorry. Can you try again?");
        }
    }    

    #endregion

    #region Class Methods

    private void Setup(GroupCategory category)
    {
        var levelGroupsPanel = LevelGroupPanelContent.GetComponent<Image>();
        // A category with no entry gives an empty list, so no buttons are placed, but the dummy
        // and the intro still run.
        var levelGroups = (LevelsRegister.Instance.LevelGroups.ContainsKey(category)) ? LevelsRegister.Instance.LevelGroups[category] : new List<LevelGroup>();

        for (int i=0; i<levelGroups.Count; i++)
        {
            var levelGroup = levelGroups[i];

            GameObject go;

            // If any group has no prebuilt button, Setup returns at once. The remaining groups,
            // the dummy, the scroll reset and InitializeScene are all skipped.
            if(!GameManager.Instance.GroupLevels.TryGetValue(levelGroup.Id, out go))
            {
                return;
            }
            
            go.transform.SetParent (LevelGroupPanelContent, false);

            var levelGroupSelectionGroupButton = go.GetComponent<LevelGroupSelectionButton>();

            // Each button gets the content Image, the scroll rect and OnPurchase as its purchase
            // callback, and starts collapsed.
            levelGroupSelectionGroupButton.Setup (levelGroups [i], levelGroupsPanel, LevelGroupPanelScrollRect, OnPurchase);

            levelGroupSelectionGroupButton.Collapse();            
        }     

        var dummy = Instantiate(_conf.LevelGroupDummyPrefab);

        dummy.transform.SetParent(transform, false);

        // Sets the content's anchored y to its own height, keeping its x.
        LevelGroupPanelContent.anchoredPosition = new Vector2(LevelGroupPanelContent.anchoredPosition.x, LevelGroupPanelContent.sizeDelta.y);

        InitializeScene();
    }

    private void InitializeScene()
    {
        // The children are copied into a list first because the coroutine reparents them, which
        // would change the transform being enumerated.
        var levelGroupButtons = new List<Transform>();

        foreach (var item in  LevelGroupPanelContent.transform)
        {
            levelGroupButtons.Add((Transform) item);
        }

        StartCoroutine(InnerInitializeScene(levelGroupButtons));
    }

    IEnumerator InnerInitializeScene(List<Transform> levelGroupButtons)
    {
        GameManager.Instance.IsTransitioning = true;

        // A height above the screen scaled to the canvas. For example, a scale factor of 1.5 gives
        // 3000.
        var positionY = 2000 * Canvas.scaleFactor;

        // From() drops the top bar from (0, positionY) to its current anchored position.
        DOTween.To(()=> { return TopBar.anchoredPosition;}, x => { TopBar.anchoredPosition = x;}, new Vector2(0, positionY), _conf.LevelSelectionTopBarAnimationInDuration).SetDelay(_conf.LevelSelectionTopBarAnimationInDelay).SetEase(_conf.LevelSelectionTopBarAnimationInEase).From();
        
        // The canvas is sorted at -200 for exactly one frame and then back at 0, before the button
        // tweens are created.
        Canvas.sortingOrder = -200;
        yield return null;        
        Canvas.sortingOrder = 0;    

        var durationInital = _conf.LevelSelectionAnimationInitialDuration;
        var delayInitial = _conf.LevelSelectionAnimationInitialDelay;

        for (int i = 0; i < levelGroupButtons.Count; i++)
        {
            Vector2 newPos = new Vector2(levelGroupButtons[i].position.x, positionY);

            // Each button is moved under the Canvas for its flight. The first button's OnComplete
            // puts all of them back under LevelGroupPanelContent and clears IsTransitioning.
            levelGroupButtons[i].SetParent(Canvas.transform,false);

            // From() sends each button from the high y back to its current world position, keeping
            // its x.
            var tweener = levelGroupButtons[i].DOMove(newPos, durationInital).SetDelay(delayInitial).SetEase(_conf.LevelSelectionAnimationEase).From();

            // Only the first tween carries the completion hook. With decrement factors below 1 it
            // has the longest delay and duration.
            if (i == 0)
            {
                tweener.OnComplete(()=> {

                    for (int k = 0; k < levelGroupButtons.Count; k++)
                    {
                        levelGroupButtons[k].SetParent(LevelGroupPanelContent.transform, false);
                        GameManager.Instance.IsTransitioning = false;
                    }
                });
            }
                        
            // Duration and delay shrink geometrically. For example, a duration of 1 with a factor
            // of 0.9 gives 1, 0.9 and 0.81.
            durationInital *= _conf.LevelSelectionAnimationDurationDecrement;
            delayInitial *= _conf.LevelSelectionAnimationDelayDecrement;
        }

        // Raised as soon as the tweens are scheduled, not when they finish.
        Observer.OnMainMenuShowing(this);
    }


    private void FinalizeScene(IEnumerator method = null)
    {
        TopBar.DOMoveY(TopBar.position.y + 200 * Canvas.scaleFactor, _conf.LevelSelectionTopBarAnimationOutDuration).SetDelay(_conf.LevelSelectionTopBarAnimationOutDelay).SetEase(_conf.LevelSelectionTopBarAnimationOutEase);

        var finalPosY = -800 * Canvas.scaleFactor;

        // Uses GameManager's LevelGroupSelectionButtons, not this content's children. Each drops
        // to the low y in 0.6s and is reparented under GameManager's object when its drop ends.
        for (int i=0; i < GameManager.Instance.LevelGroupSelectionButtons.Length;  i++)
        {
            var button = GameManager.Instance.LevelGroupSelectionButtons[i];

            button.transform.DOMoveY(finalPosY, 0.6f).OnComplete(() => 
            {
                SetParent(button);
            });
        }

        if(method != null)
        {
            // InnerFinalizeScene waits 0.7s, just past the 0.6s drop, before loading MainMenu, and
            // runs on GameManager.Instance.
            GameManager.Instance.StartCoroutine(method);
        }
    }

    public void SetParent(LevelGroupSelectionButton button)
    {
        button.transform.SetParent(GameManager.Instance.gameObject.transform, false);
    }

    IEnumerator InnerFinalizeScene()
    {
        yield return new WaitForSeconds (0.7f);        
        SceneManager.LoadScene ("MainMenu");
    }

    IEnumerator PlayLevel()
    {
        SceneManager.LoadScene("Gameplay", LoadSceneMode.Additive);
        yield return null;
    }

    private void FocusLevelGroupButton (LevelGroupSelectionButton button)
    {
        _focused = true;

        // Forces a layout pass so the positions measured next reflect the current layout.
        Canvas.ForceUpdateCanvases ();

        // Gives the vertical distance from the content origin to the button, in scroll-rect space,
        // minus half the button height. For example, content y 0, button y -500 and height 200
        // give 500 - 100 = 400.
        var offset = LevelGroupPanelScrollRect.transform.InverseTransformPoint(LevelGroupPanelContent.transform.position).y - LevelGroupPanelScrollRect.transform.InverseTransformPoint(button.transform.position).y;

        var buttonHeight = button.GetComponent<RectTransform>().rect.height;

        offset = offset - (buttonHeight/2);

        var finalPosition = new Vector2(LevelGroupPanelContent.anchoredPosition.x, offset);

        // Tweens only the content's anchored y to the offset, keeping x, over the configured
        // duration.
        DOTween.To(()=>{ return LevelGroupPanelContent.anchoredPosition; }, x => {LevelGroupPanelContent.anchoredPosition = x;}, finalPosition, _conf.LevelGroupAnimationInDuration);
    }

    /// <summary>
    /// Only clears the focus flag; the button argument is not read.
    /// </summary>
    private void RepositionLevelGroupSelectionButtons(LevelGroupSelectionButton button)
    {
        _focused = false;      
    }

    private void OnLevelGroupRepositionAnimationComplete()
    {
        
    }

    private void ShowInitialWordsPanel(Vector3 position)
    {
        var level = LevelsRegister.Instance.CurrentLevel;

        // Trivia levels show their phrase and title and hide the explanation text. Other levels
        // list their words.
        if (level.IsTrivia)
        {
            TriviaPhrase.gameObject.SetActive(true);
            TriviaPhrase.text = level.TriviaPhrase;
            NumberOfWordsText.text = level.TriviaTitle;
            ExplanationPhraseText.gameObject.SetActive(false);
        }
        else 
        {
            int totalWords = 0;

            for (int i = 0; i < level.Words.Count; i++)
            {
                // Blank or whitespace-only entries are skipped and not counted. For example,
                // ["cat", " ", "dog"] gives two upper-cased words and "Find 2 words".
                if (string.IsNullOrEmpty(level.Words[i].Trim())) { continue; }

                var go = Instantiate(_conf.WordPrefab);

                go.transform.SetParent(InitialWordsPanel.transform, false);

                var word = go.GetComponent<Word>();

                word.Text.text = level.Words[i].ToUpper();

                totalWords++;
            }

            ExplanationPhraseText.text = ExplanationPhrases.Instance.Phrases[level.ExplanationPhraseIndex];

            // A count of 1 reads "Find a word". A count of 0 also falls to this branch.
            if(totalWords > 1)
            {
                NumberOfWordsText.text = string.Format("Find {0} words", totalWords);
            }
            else 
            {
                NumberOfWordsText.text = "Find a word";
            }
        }

        _initialWordsPanel.SetupColors(LevelsRegister.Instance.CurrentLevelGroup);   

        // Slides the panel horizontally to the event's x in 0.4s and leaves y unchanged.
        InitialWordsPanel.DOMoveX(position.x, 0.4f);
    }

    private void GameplaySceneLoaded()
    {
        // Returns when the panel has been destroyed, since Unity's null check also covers
        // destroyed objects.
        if (InitialWordsPanel == null) { return; }

        // SetParent keeps the panel's world position when it moves under LevelGroupPanel.
        InitialWordsPanel.SetParent(LevelGroupPanel);

        StartCoroutine(InnerGameplaySceneLoaded());
    }

    /// <summary>
    /// Waits one frame, hands LevelGroupPanel to the gameplay scene, then hides the top bar halfway
    /// through the gameplay intro. For example, a delay of 0.2 and a duration of 0.8 hide it after
    /// 0.5s.
    /// </summary>
    IEnumerator InnerGameplaySceneLoaded()
    {
        yield return null;

        Observer.OnLoadSceneAttachment(this, LevelGroupPanel, false);

        yield return new WaitForSeconds((_conf.GameplaySceneAnimationInDelay + _conf.GameplaySceneAnimationInDuration) / 2);

        TopBar.gameObject.SetActive(false);
    }

    private void GoHome()
    {
        FinalizeScene(InnerFinalizeScene());   
    }

    private void GoGamePlay()
    {
        // Additive loading keeps this scene loaded under Gameplay.
        SceneManager.LoadScene ("Gameplay", LoadSceneMode.Additive);
    }

    private void UnlockLevels(int groupLevelID)
    {
        StartCoroutine(InnerUnlockLevels(groupLevelID));
    }

    IEnumerator InnerUnlockLevels(int groupLevelID)
    {
        RectTransform unlockLevelsPanel;
        List<LevelSelectionButton> lockedLevelSelectionButtons;
        var hasButtons = GameManager.Instance.LockedLevelSelectionButtonsByGroup.TryGetValue(groupLevelID, out lockedLevelSelectionButtons);

        // Nothing is animated when the group has no locked buttons or no unlock panel recorded.
        if (!hasButtons || lockedLevelSelectionButtons == null || lockedLevelSelectionButtons.Count == 0 || !GameManager.Instance.UnlockLevelsPanelByGroup.ContainsKey(groupLevelID))
        {
            yield break;
        }

        var oldParent = lockedLevelSelectionButtons[0].transform.parent;
        // Button spacing is read from the parent's VerticalLayoutGroup so each button's later rise
        // can cover the panel plus one gap.
        var spacing = oldParent.GetComponent<VerticalLayoutGroup>().spacing;

        for (int i = lockedLevelSelectionButtons.Count - 1; i >= 0; i--)
        {
            var layoutElement = lockedLevelSelectionButtons[i].GetComponent<LayoutElement>();
            // Taking the buttons out of layout lets the tweens move them. One frame passes so the
            // layout settles first.
            layoutElement.ignoreLayout = true;
            layoutElement.CalculateLayoutInputVertical();
        }

        yield return null;

        var hasUnlockPanel = GameManager.Instance.UnlockLevelsPanelByGroup.TryGetValue(groupLevelID, out unlockLevelsPanel);     

        // First() picks the group button whose LevelGroup id matches the purchased group.
        var levelGroupSelectionGroupButton = GameManager.Instance.LevelGroupSelectionButtons.Where(groupButton => groupButton.LevelGroup != null && groupButton.LevelGroup.Id.Equals(groupLevelID)).First();
        RectTransform rectPaidLevelGroupIcon = levelGroupSelectionGroupButton.PaidLevelIcon.GetComponent<RectTransform>();        
        RectTransform rectPaidLevelGroupIconText = levelGroupSelectionGroupButton.PaidLevelIconText.GetComponent<RectTransform>();

        if (!hasUnlockPanel)
        {
            yield return null;
        }

        // The paid icon slides right by its width plus 10, scaled. The text slides right by its
        // width, then the score and level marker are refreshed and the text slides back.
        rectPaidLevelGroupIcon.DOMoveX(rectPaidLevelGroupIcon.position.x + (rectPaidLevelGroupIcon.rect.width + 10) * Canvas.scaleFactor , 0.5f);

        rectPaidLevelGroupIconText.DOMoveX(rectPaidLevelGroupIconText.position.x + (rectPaidLevelGroupIconText.rect.width) * Canvas.scaleFactor , 0.5f).OnComplete(() => 
        {
            levelGroupSelectionGroupButton.SetupValuesScoreAndLevelMarker(levelGroupSelectionGroupButton.LevelGroup);

            rectPaidLevelGroupIconText.DOMoveX(rectPaidLevelGroupIconText.position.x - (rectPaidLevelGroupIconText.rect.width) * Canvas.scaleFactor , 0.5f);
        });

        // The unlock panel slides left by its width. On completion it is moved under the Canvas
        // and each locked button, last to first, gets a staggered UnlockLevel with shrinking delay
        // and duration.
        unlockLevelsPanel.DOMoveX(unlockLevelsPanel.position.x - (unlockLevelsPanel.rect.width) * Canvas.scaleFactor , 0.5f).OnComplete(() => 
        {
            unlockLevelsPanel.SetParent(Canvas.transform);
            
            var delayInitial = _conf.LevelSelectionAnimationInitialDelay;
            var durationInitial = _conf.LevelSelectionAnimationInitialDuration;

            for (int k = (lockedLevelSelectionButtons.Count - 1); k >= 0; k--)
            {
                // Vertical scrolling is turned off here and not turned back on in this method.
                LevelGroupPanelScrollRect.vertical = false;
                StartCoroutine(UnlockLevel(unlockLevelsPanel, lockedLevelSelectionButtons[k], delayInitial, durationInitial, spacing));
                delayInitial *= _conf.LevelSelectionAnimationDelayDecrement;
                durationInitial *= _conf.LevelSelectionAnimationDurationDecrement;
            }   

            if(GameManager.Instance.UnlockLevelsPanelByGroup.ContainsKey(groupLevelID))
            {
                // Removing the panel entry makes a later unlock for this group stop at the early
                // check.
                GameManager.Instance.UnlockLevelsPanelByGroup.Remove(groupLevelID);
            }
        });

        // Waits for the 0.5s panel slide and the first, longest unlock step plus 0.1s before putting
        // the buttons back under layout control.
        yield return new WaitForSeconds(0.5f + _conf.LevelSelectionAnimationInitialDelay + _conf.LevelSelectionAnimationInitialDuration + 0.1f);

        yield return null;

        // The buttons return to layout control once the animations should be done, and the layout
        // then places them.
        for (int i = 0; i < lockedLevelSelectionButtons.Count; i++)
        {
            var layoutElement = lockedLevelSelectionButtons[i].GetComponent<LayoutElement>();
            layoutElement.ignoreLayout = false;
            layoutElement.CalculateLayoutInputVertical();
        }

        yield return null;
    }

    IEnumerator UnlockLevel(RectTransform unlockLevelsPanel, LevelSelectionButton button, float delay, float duration, float spacing)
    {
        yield return new WaitForSeconds (delay);

        RectTransform cover = button.PaidCover.GetComponent<RectTransform>(); 

        // The cover slides left by its width plus 5, scaled, over a fixed 1s, whatever the
        // duration argument is.
        cover.DOMoveX(cover.position.x - (cover.rect.width + 5) * Canvas.scaleFactor, 1f);

        var rt = button.GetComponent<RectTransform>();
        // The button rises by the panel's height plus the layout spacing, filling the space the
        // panel left.
        rt.DOLocalMoveY(rt.localPosition.y + unlockLevelsPanel.rect.height + spacing, duration);
    }

    public void OnPurchaseComplete(Product product)
    {
        // The store product id maps to an InAppFactory product. Add applies it, and Value gives
        // the group id whose levels are unlocked.
        var productType = InAppFactory.GetProduct(product.definition.id);
        productType.Add();
        OnHideFadePanel();
        // The fade panel is hidden before the unlock animation starts.
        UnlockLevels(productType.Value());
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        ShowPopUp("Sorry. Can you try again?");
    }

    #endregion

    #region Popup Methods

    private void ShowPopUp(string text)
    {      
        // The single "Ok" button closes the popup and then hides the fade panel.
        var popUpButtons = new List<PopupButton> 
        {
            new PopupButton {Text = "Ok", Prefab = _conf.PopupButtonPrefab, Action = popup => { popup.Close( () => { OnHideFadePanel(); }); }}
        };

        PopupManager.Instance.CreatePopup(text, popUpButtons.ToArray());
    }

    private void OnShowFadePanel(UnityAction callback = null)
    {
        var conf = GameConfiguration.Instance;

        // Uses the configured alpha, in-duration and ease; callback is passed on unchanged and may
        // be null.
        Observer.OnShowFadePanel(this, conf.PopupFadePanelAlpha, conf.PopupFadePanelInAnimationDuration, conf.PopupFadePanelInAnimationEase, true, callback);
    }

    private void OnHideFadePanel(UnityAction callback = null)
    {
        var conf = GameConfiguration.Instance;

        Observer.OnHideFadePanel(this, conf.PopupFadePanelOutAnimationDuration, conf.PopupFadePanelOutAnimationEase, true, callback);
    }

    #endregion
}
