/*
 * Builds the pre-level screen from the current level in LevelsRegister: colors, level number, then
 * either the trivia title and phrase, or one word tile per non-blank word with an explanation
 * phrase and a word count. Awake fills the panel, then passes it to
 * Observer.OnLoadSceneAttachment. The play button loads the Gameplay scene additively and passes
 * the panel to the observer again one frame later.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GUIWordsManager : ColorMonoBehaviour
{
	public RectTransform MainPanel;
	public Text LevelNumberText;
	public Text ExplanationPhraseText;
	public Text NumberOfWordsText;
	public Text TriviaPhrase;

	private bool _buttonPlayClicked;

	protected void Awake()
	{
		Setup();
		InitializeScene();
	}

	public void OnButtonPlayClick()
	{
		// The flag is never reset, so repeated clicks cannot load Gameplay more than once.
		if (_buttonPlayClicked)
			return;

		_buttonPlayClicked = true;
		GoToNextLevel();
	}

	private void Setup()
	{
		SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
		LevelNumberText.text = LevelsRegister.Instance.CurrentLevel.LevelNumber.ToString();

		Level level = LevelsRegister.Instance.CurrentLevel;

		if (level.IsTrivia)
		{
			TriviaPhrase.gameObject.SetActive(true);
			TriviaPhrase.text = level.TriviaPhrase;
			NumberOfWordsText.text = level.TriviaTitle;
			ExplanationPhraseText.gameObject.SetActive(false);
		}
		else
		{
			int wordsCount = 0;
			for (int i = 0; i < level.Words.Count; i++)
			{
				// Blank or whitespace-only entries get no tile and no count; for example, "cat", "
				// ", "dog" gives two tiles and "Find 2 words".
				if (string.IsNullOrEmpty(level.Words[i].Trim()))
					continue;

				GameObject word = Instantiate(GameConfiguration.Instance.WordPrefab);
				word.transform.SetParent(MainPanel, false);
				Word wordComponent = word.GetComponent<Word>();
				wordComponent.Text.text = level.Words[i].ToUpper();

				wordsCount++;
			}

			ExplanationPhraseText.text = ExplanationPhrases.Instance.Phrases[level.ExplanationPhraseIndex];

			// A count of zero also falls through to "Find a word".
			if (wordsCount > 1)
				NumberOfWordsText.text = string.Format("Find {0} words", wordsCount);
			else
				NumberOfWordsText.text = "Find a word";
		}
	}

	private void InitializeScene()
	{
		Observer.OnLoadSceneAttachment(this, MainPanel, false);
	}

	private void GoToNextLevel()
	{
		SceneManager.LoadScene("Gameplay", LoadSceneMode.Additive);
		StartCoroutine(InnerGoToNextLevel());
	}

	private IEnumerator InnerGoToNextLevel()
	{
		// Waits one frame, since Unity finishes loading a scene requested through LoadScene on the
		// next frame.
		yield return null;

		Observer.OnLoadSceneAttachment(this, MainPanel, false);
	}
}
