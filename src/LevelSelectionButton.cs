/*
 * Sets up one row of a group's level list. Setup stores the level, its group and the owning
 * header, colours the row, and chooses between the play and finished looks from the save data. A
 * click passes the level and its group to GameManager and asks the header to show its words panel.
 */
using DG.Tweening;
using Sletters.Scripts.Entities;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionButton : ColorMonoBehaviour
{
    public Text LevelNameText;
    public Image Highlight;
    public Image BackGround;
    public Image Shadow;
    public GameObject PlayContainerButton;
    public GameObject PlayedContainerButton;
    public GameObject CheckIcon;
    public GameObject StarIcon;
    public Text ScoreText;
    public RectTransform PaidCover;
    public Text PaidCoverText;
    public ButtonDrag PlayButton;
    public ButtonDrag PlayedButton;

    private LevelGroupSelectionButton _levelGroupSelectionButton;
    private LevelGroup _levelGroup;
    private Level _level;

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public Level Level
    {
        get { return _level; }
    }

    public LevelGroup LevelGroup
    {
        get { return _levelGroup; }
    }

    public void OnButtonClick()
    {
        GameManager.Instance.Setup(_level, _levelGroup);
        _levelGroupSelectionButton.ShowInitialWordsPanel();
    }

    public void Setup(Level level, LevelGroup levelGroup, LevelGroupSelectionButton levelGroupSelectionButton)
    {
        _level = level;
        _levelGroup = levelGroup;
        _levelGroupSelectionButton = levelGroupSelectionButton;

        LevelNameText.text = level.Name;
        PaidCoverText.text = level.Name;

        SetupColors(levelGroup);

        PlayButton.Init();
        PlayedButton.Init();
        
        // The star takes priority: the check shows only for a finished level that has no star, and
        // the play container shows only when neither is shown.
        StarIcon.SetActive(GameManager.Instance.SlettersSaveGame.StarsLevels.Contains(_level.Id));
        CheckIcon.SetActive(GameManager.Instance.SlettersSaveGame.FinishedLevels.Contains(_level.Id) && !StarIcon.activeSelf);
        PlayContainerButton.SetActive(!CheckIcon.activeSelf && !StarIcon.activeSelf);
        PlayedContainerButton.SetActive(!PlayContainerButton.activeSelf);
        ScoreText.gameObject.SetActive(!PlayContainerButton.activeSelf);
        // A starred level shows Score plus StarScore, for example 10 + 5 = 15; any other level
        // shows Score alone.
        ScoreText.text = (StarIcon.activeSelf ? levelGroup.Score + levelGroup.StarScore : levelGroup.Score).ToString();
    }
}
