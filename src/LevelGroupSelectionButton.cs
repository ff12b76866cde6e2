/*
 * Shows one level group as an expandable header. Opening it animates its layout height up to the
 * visible scroll area and fills its list with level buttons; a purchasable group that has not been
 * bought also gets a buy panel and covered paid levels. Setup fills the header and calls
 * BindProperties, which picks the locked, trial or unlocked state and sets _isUnlocked, the flag
 * OpenLevelGroup checks before opening. Level buttons are cached per level id in this instance,
 * while the buy panel and the covered paid buttons are kept per group id in dictionaries on
 * GameManager.Instance. LoadLevel, Collapse, CleanGameObjects and Unlock all work on that shared
 * state, and collapsing hides objects instead of destroying them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sletters.Scripts.Entities;
using UnityEngine;
using UnityEngine.UI;

public class LevelGroupSelectionButton : ColorMonoBehaviour
{
    // Properties
    public bool Collapsed { get; private set; }

    // Public Fields
    public Image LevelGroupsPanel;
    public Image HeaderDecoration;
    public Text TitleText;
    public LayoutElement OpenHeader;
    public LayoutElement ClosedHeader;
    public RectTransform LevelButtonsHolder;
    public GridLayoutGroup LettersGridLayoutGroup;
    public VerticalLayoutGroup VerticalLayoutGroup;
    public LevelGroup LevelGroup;
    public ScrollRect LevelGroupPanelScrollRect;
    public GameObject LockIcon;
    public RectTransform LevelNumberHolder;
    public Text LevelNumberText;
    public Text LevelMarker;
    public GameObject ScoreIcon;
    public Text ScoreText;
    public GameObject PaidLevelIcon;
    public Text PaidLevelIconText;
    public GameObject SkillText;

    // Private Fields
    private LayoutElement _layoutElement;
    /// <summary>
    /// Read from the LayoutElement in Awake, before any tween changes it; Collapse tweens back to
    /// this height.
    /// </summary>
    private float _collapsedHeight;
    /// <summary>
    /// True from the moment OpenLevelGroup starts until the collapse tween completes; OnClick uses
    /// it to choose between opening and collapsing.
    /// </summary>
    private bool _open;
    /// <summary>
    /// Set by ShowInitialWordsPanel and cleared by Setup; while it is true, header clicks are
    /// ignored.
    /// </summary>
    private bool _wordsPanelOpen;
    /// <summary>
    /// Set for trial groups in BindProperties and for unlocked groups in
    /// SetupValuesScoreAndLevelMarker; a locked group leaves it false, so OpenLevelGroup returns
    /// early.
    /// </summary>
    private bool _isUnlocked;
    /// <summary>
    /// Keyed by level id, so InstantiateLevelButton reuses a button when the group is reopened
    /// instead of creating a duplicate.
    /// </summary>
    private IDictionary<int, LevelSelectionButton> _levelSelectionButtons = new Dictionary<int, LevelSelectionButton>();
    private Action<string> _onPurchase;
    /// <summary>
    /// Set by the first Escape that triggers a collapse; while it is true, later Escape presses
    /// return early.
    /// </summary>
    private bool _goingHome;

    // Methods
    protected void Awake()
    {
        _layoutElement = GetComponent<LayoutElement>();
        _collapsedHeight = _layoutElement.preferredHeight;

        DontDestroyOnLoad(this);
    }

    protected void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (_goingHome) return;
            // Collapsed only becomes false when the open tween completes, so Escape pressed while
            // the group is still opening does nothing.
            if (Collapsed) return;
            
            _goingHome = true;
            Collapse();            
        }
    }

    public void OnClick()
    {
        if (_wordsPanelOpen) return;

        // Listeners are notified before the group toggles, whichever way it goes.
        Observer.OnButtonOnUI(this);
        if (_open) Collapse();
        else OpenLevelGroup();
    }

    public void Setup(LevelGroup levelGroup, Image levelGroupsPanel, ScrollRect levelGroupsScrollRect, Action<string> onPurchase)
    {
        _onPurchase = onPurchase;
        _wordsPanelOpen = false;

        Collapsed = true;
        LevelGroup = levelGroup;
        LevelGroupsPanel = levelGroupsPanel;

        // Puts the holder back at the world origin, because ShowInitialWordsPanel slides it
        // sideways and a reused header would otherwise start from the slid position.
        LevelButtonsHolder.transform.position = Vector3.zero;
        
        // Pushes the level number holder one height below its origin, ready for
        // ShowInitialWordsPanel to raise it.
        ResetElement();

        if (levelGroup.Sprite != null)
        {
            HeaderDecoration.sprite = levelGroup.Sprite;
            // Keeps the colour's rgb and forces alpha to 1, so the decoration becomes visible once
            // it has a sprite; without a sprite the alpha is left as it was.
            HeaderDecoration.color = new Color(HeaderDecoration.color.r, HeaderDecoration.color.g, HeaderDecoration.color.b, 1.0f);
        }
            

        TitleText.text = levelGroup.Name;
        LevelGroupPanelScrollRect = levelGroupsScrollRect;
        SetupColors(LevelGroup);
        BindProperties();
    }

    public void BindProperties()
    {
        ScoreIcon.gameObject.SetActive(true);

        // Hides every skill icon whose index is at or past the difficulty. For example, difficulty
        // 2 with five icons keeps indexes 0 and 1 and hides 2, 3 and 4.
        var skillIcons = SkillText.GetComponentsInChildren<Image>();
        for (var i = skillIcons.Length - 1; i >= 0; i--)
            if (i + 1 > (int)LevelGroup.Difficulty)
                skillIcons[i].gameObject.SetActive(false);

        // Includes inactive children. The button at index i gets AggregatedLevels[i], so there
        // must be no more child buttons than aggregated levels.
        var levelSelectionButtons = GetComponentsInChildren<LevelSelectionButton>(true);
        for (var i = 0; i < levelSelectionButtons.Length; i++) levelSelectionButtons[i].Setup(LevelGroup.AggregatedLevels[i], LevelGroup, this);

        // Three states: trial when the group is purchasable and not bought, unlocked when the
        // category's level order allows it, and locked otherwise.
        if (LevelGroup.IsPurchasable &&
            !GameManager.Instance.SlettersSaveGame.UnlockedGroups.Contains(LevelGroup.Id))
        {
            PaidLevelIcon.gameObject.SetActive(true);
            PaidLevelIconText.text = string.Format("{0} {1}", LevelGroup.FreeLevels.Count, "trial levels");
            // A trial group can still be opened, so its free levels stay playable.
            _isUnlocked = true;
            LockIcon.SetActive(false);
        }
        else if (GroupCategories.Instance.GetLevelOrder(LevelGroup.GroupCategory).IsUnlocked(LevelGroup))
        {
            LockIcon.SetActive(false);
            PaidLevelIcon.gameObject.SetActive(false);
            ScoreText.gameObject.SetActive(true);
            SetupValuesScoreAndLevelMarker(LevelGroup);
            // Clears paid covers and the buy panel left over from an earlier trial view; it does
            // nothing if none were registered.
            Unlock();
        }
        else
        {
            LockIcon.SetActive(true);
            ScoreIcon.gameObject.SetActive(false);
            PaidLevelIconText.gameObject.SetActive(false);
        }
    }

    private void OpenLevelGroup()
    {
        // Opening is refused during a game transition and for locked groups.
        if (GameManager.Instance.IsTransitioning) return;
        if (!_isUnlocked) return;

        Observer.OnRepositionLevelGroupSelectionButton(this, this);
        _open = true;

        LevelGroupPanelScrollRect.velocity = Vector2.zero;
        // Scrolling is stopped and turned off while the group is open; Collapse turns vertical
        // scrolling back on.
        LevelGroupPanelScrollRect.vertical = false;

        // Load the Levels
        LoadLevel();

        var parent = LevelGroupsPanel.GetComponent<VerticalLayoutGroup>();
        // This is the height of the panel's parent; the group expands to fill
        // the visible area.
        var openHeight = parent.transform.parent.GetComponent<RectTransform>().rect.height;
        
        Observer.OnFocusLevelGroupButton(this, this);

        // Tweens preferredHeight from its current value to openHeight over 0.4 s. Collapsed flips
        // to false only when the tween completes.
        DOTween.To(() => _layoutElement.preferredHeight, x => _layoutElement.preferredHeight = x, openHeight, 0.4f).SetEase(Ease.InSine).OnComplete(() =>
        {
            Collapsed = false;
        });
    }

    /// <summary>
    /// Chooses the list by purchase state. A trial group gets its free levels, then the buy panel,
    /// then the paid levels with PaidCover shown, so the panel sits between them. A bought group
    /// gets free then paid levels, and any other group gets Levels.
    /// </summary>
    public void LoadLevel()
    {
        if (LevelGroup.IsPurchasable &&
            !GameManager.Instance.SlettersSaveGame.UnlockedGroups.Contains(LevelGroup.Id))
        {
            // A fresh list replaces the group's previous entry, so Unlock and CleanGameObjects act
            // on the buttons from this opening.
            var lockedLevelSelectionButtons = new List<LevelSelectionButton>();

            foreach (var level in LevelGroup.FreeLevels)
                InstantiateLevelButton(level, this);

            AddPurchaseButton();

            foreach (var level in LevelGroup.PaidLevels)
            {
                var levelSelectionButton = InstantiateLevelButton(level, this);
                levelSelectionButton.PaidCover.gameObject.SetActive(true);
                lockedLevelSelectionButtons.Add(levelSelectionButton);
            }

            if (GameManager.Instance.LockedLevelSelectionButtonsByGroup.ContainsKey(LevelGroup.Id))
                GameManager.Instance.LockedLevelSelectionButtonsByGroup[LevelGroup.Id] = lockedLevelSelectionButtons;
            else
                GameManager.Instance.LockedLevelSelectionButtonsByGroup.Add(LevelGroup.Id, lockedLevelSelectionButtons);

            // BindIAPPrice looks for the UnlockLevelsButton among active children, so it must run
            // after AddPurchaseButton has activated or created the panel.
            GameManager.Instance.StartCoroutine(BindIAPPrice());
        }
        else if (LevelGroup.IsPurchasable &&
                 GameManager.Instance.SlettersSaveGame.UnlockedGroups.Contains(LevelGroup.Id))
        {
            if (GameManager.Instance.UnlockLevelsPanelByGroup.ContainsKey(LevelGroup.Id))
                GameManager.Instance.UnlockLevelsPanelByGroup.Remove(LevelGroup.Id);

            foreach (var level in LevelGroup.FreeLevels.Concat(LevelGroup.PaidLevels)) InstantiateLevelButton(level, this);
        }
        else
        {
            foreach (var level in LevelGroup.Levels) InstantiateLevelButton(level, this);
        }
    }

    /// <summary>
    /// A cached button is set up again and reactivated where it already sits. A new one is made
    /// from the prefab, parented under the given header's VerticalLayoutGroup, set up with this
    /// instance's LevelGroup and cached by level id.
    /// </summary>
    public LevelSelectionButton InstantiateLevelButton(Level level, LevelGroupSelectionButton groupSelectionButton)
    {
        LevelSelectionButton levelSelectionButton;
        if (_levelSelectionButtons.ContainsKey(level.Id))
        {
            levelSelectionButton = _levelSelectionButtons[level.Id];
            levelSelectionButton.Setup(level, LevelGroup, this);
            levelSelectionButton.gameObject.SetActive(true);
        }
        else
        {
            var go = Instantiate(GameConfiguration.Instance.OpenLevelButtonPrefab);
            levelSelectionButton = go.GetComponent<LevelSelectionButton>();
            // Passing false keeps the prefab's local layout values instead of its world position.
            go.transform.SetParent(groupSelectionButton.VerticalLayoutGroup.transform, false);
            levelSelectionButton.Setup(level, LevelGroup, this);
            _levelSelectionButtons.Add(level.Id, levelSelectionButton);
        }

        return levelSelectionButton;
    }

    public void AddPurchaseButton()
    {
        // Only one buy panel is kept per group id on GameManager: an existing one is reactivated,
        // otherwise a new one is created under this layout group and registered.
        if (GameManager.Instance.UnlockLevelsPanelByGroup.ContainsKey(LevelGroup.Id))
        {
            GameManager.Instance.UnlockLevelsPanelByGroup[LevelGroup.Id].gameObject.SetActive(true);
        }
        else
        {
            var go = Instantiate(GameConfiguration.Instance.LevelGroupBuyPrefab);
            go.transform.SetParent(VerticalLayoutGroup.transform, false);
            GameManager.Instance.UnlockLevelsPanelByGroup.Add(LevelGroup.Id, go.GetComponent<RectTransform>());
        }
    }

    public IEnumerator BindIAPPrice()
    {
        var unlockLevelsButton = GetComponentInChildren<UnlockLevelsButton>();
        // With a product, the button gets the purchase callback and the localized price. Without
        // one it gets "OFFLINE" and no callback, and with no UnlockLevelsButton child nothing is
        // bound.
        var product = IAPStoreManager.Instance.GetProduct(LevelGroup.ProductName);
        if (product != null && unlockLevelsButton != null)
            unlockLevelsButton.Setup(_onPurchase, LevelGroup, product.metadata.localizedPriceString);
        else if (unlockLevelsButton != null) unlockLevelsButton.Setup(LevelGroup, "OFFLINE");

        yield return null;
    }

    public void Collapse()
    {
        // Does nothing unless the group is open. Vertical scrolling comes back immediately, while
        // the flags change only when the 0.4 s OutSine tween completes.
        if (!_open) return;
        if (LevelGroupPanelScrollRect != null) LevelGroupPanelScrollRect.vertical = true;

        DOTween.To(() => _layoutElement.preferredHeight, x => _layoutElement.preferredHeight = x, _collapsedHeight, 0.4f)
            .SetEase(Ease.OutSine).OnComplete(() =>
            {
                // Until this callback runs, _open stays true, so a click during collapsing calls
                // Collapse again.
                _open = false;
                Collapsed = true;
                CleanGameObjects();

                // Raised after the objects are hidden, so listeners see the group at its collapsed
                // size.
                Observer.OnRepositionLevelGroupSelectionButton(this, this);
            });
    }

    /// <summary>
    /// Hides the covered paid buttons, the buy panel and every cached level button, keeping them
    /// for reuse on the next LoadLevel.
    /// </summary>
    public void CleanGameObjects()
    {
        if (GameManager.Instance.LockedLevelSelectionButtonsByGroup.ContainsKey(LevelGroup.Id))
            GameManager.Instance.LockedLevelSelectionButtonsByGroup[LevelGroup.Id]
                .ForEach(x => x.gameObject.SetActive(false));

        if (GameManager.Instance.UnlockLevelsPanelByGroup.ContainsKey(LevelGroup.Id))
            GameManager.Instance.UnlockLevelsPanelByGroup[LevelGroup.Id].gameObject.SetActive(false);

        _levelSelectionButtons.Values.ToList().ForEach(x => x.gameObject.SetActive(false));
    }

    /// <summary>
    /// Called when a level button is clicked. It raises the level number holder by its own height,
    /// undoing the offset from ResetElement, then slides the button list away.
    /// </summary>
    public void ShowInitialWordsPanel()
    {
        ScoreIcon.SetActive(false);
        _wordsPanelOpen = true;
        
        var config = GameConfiguration.Instance;
        LevelNumberText.text = LevelsRegister.Instance.CurrentLevel.LevelNumber.ToString();
        LevelNumberHolder.DOLocalMoveY(LevelNumberHolder.localPosition.y + LevelNumberHolder.rect.height, config.LevelGroupHeaderAnimationInDuration).SetDelay(config.LevelGroupHeaderAnimationInDelay).SetEase(config.LevelGroupHeaderAnimationInEase);

        SlideLevelButtons();
        // Read right after the slide tween is started, before the tween has moved the holder.
        var initialPosition = LevelButtonsHolder.position;
        Observer.OnShowInitialWordsPanel(this, initialPosition);
    }

    public void SlideLevelButtons()
    {
        // The target local x is rect.x minus the width, for example -200 - 400 = -600 for a
        // 400-wide rect with a centred pivot, which moves the list a full width left.
        LevelButtonsHolder.DOLocalMoveX(LevelButtonsHolder.rect.x - LevelButtonsHolder.rect.width, 0.4f);
    }

    private void ResetElement()
    {
        // Places the holder one height below its local origin, for example y = -80 for a height of
        // 80.
        LevelNumberHolder.transform.localPosition = new Vector3(Vector3.zero.x ,Vector3.zero.y - LevelNumberHolder.rect.height,Vector3.zero.z);
    }

    public void SetupValuesScoreAndLevelMarker(LevelGroup levelGroup)
    {
        LevelMarker.gameObject.SetActive(true);
        ScoreIcon.gameObject.SetActive(true);
        
        // Intersect keeps only distinct ids of released levels, so progress on unreleased levels
        // is not counted.
        var countLevelsFinished = GameManager.Instance.SlettersSaveGame.FinishedLevels.Intersect(levelGroup.ReleasedLevels.Select(l => l.Id)).Count();
        var countStarLevels = GameManager.Instance.SlettersSaveGame.StarsLevels.Intersect(levelGroup.ReleasedLevels.Select(l => l.Id)).Count();

        // For example, Score 10 with 3 finished levels and StarScore 5 with 2 starred levels gives
        // 30 + 10 = 40.
        ScoreText.text = ((levelGroup.Score * countLevelsFinished)+ (levelGroup.StarScore * countStarLevels)).ToString();
        // The marker counts against all aggregated levels, for example "3/12", while the finished
        // count uses released levels only.
        LevelMarker.text = $"{countLevelsFinished}/{levelGroup.AggregatedLevels.Count}";
        _isUnlocked = true;
    }

    public void Unlock()
    {
        // Acts only while covered paid buttons are registered; removing the entry at the end makes
        // a second call return early.
        if (!GameManager.Instance.LockedLevelSelectionButtonsByGroup.ContainsKey(LevelGroup.Id)) return;

        foreach (var levelSelectionButton in GameManager.Instance.LockedLevelSelectionButtonsByGroup[LevelGroup.Id])
            levelSelectionButton.PaidCover.gameObject.SetActive(false);

        RectTransform unlockLevelsButton;

        var found = GameManager.Instance.UnlockLevelsPanelByGroup.TryGetValue(LevelGroup.Id, out unlockLevelsButton);
        if (found && unlockLevelsButton != null) unlockLevelsButton.gameObject.SetActive(false);

        PaidLevelIcon.gameObject.SetActive(false);
        
        GameManager.Instance.LockedLevelSelectionButtonsByGroup.Remove(LevelGroup.Id);
    }
}
