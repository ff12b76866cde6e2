/*
 * Shows a trivia answer as word tiles and reveals it letter by letter as hints. Bind builds one
 * TriviaWord per word, sets the word-count title and the phrase, then reveals as many letters as
 * the level's hint count without charging. While the panel is enabled, each hint button event
 * reveals the next letter and charges a hint only if a letter was shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TriviaPanel : MonoBehaviour
{
    private List<TriviaWord> _words;

    private int _index;

    public Text Title;

    public Text TriviaText;

    protected void OnEnable()
    {
        Observer.HintButton += OnHintButtonHandler;
    }

    protected void OnDisable()
    {
        Observer.HintButton -= OnHintButtonHandler;
    }

    private void Awake ()
    {
        // Colours are read from the current level group in Awake, so LevelsRegister must have its
        // group set before this panel wakes.
        Title.color = LevelsRegister.Instance.CurrentLevelGroup.DarkBackgroundColor;
        TriviaText.color = LevelsRegister.Instance.CurrentLevelGroup.ExtraTextColor;
	}

    private void InitWords()
    {
        // GetHintsByLevel returns a count, and that many letters are revealed with decreaseHint
        // false, so no hint is spent, e.g. 3 gives the first 3 letters.
        var hints = GameManager.Instance.GetHintsByLevel();
        for (int i = 0; i < hints; i++)
        {
            ShowLetter(false);
        }
    }

    public void Bind(List<string> words)
    {
        _words = new List<TriviaWord>();
        foreach (string word in words)
        {
            var wordObject = Instantiate(GameConfiguration.Instance.TriviaWord);
            wordObject.transform.SetParent(transform, false);
            var triviaWord = wordObject.GetComponent<TriviaWord>();
            triviaWord.Bind(word);
            _words.Add(triviaWord);
        }

        // One word gives "1 WORD", three give "3 WORDS", and an empty list gives "0 WORD".
        Title.text = string.Format("{0} WORD{1}", words.Count, words.Count > 1 ? "S" : string.Empty);
        TriviaText.text = LevelsRegister.Instance.CurrentLevel.TriviaPhrase;

        InitWords();
    }

    public void Disable()
    {
        Title.gameObject.SetActive(false);
        TriviaText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns false once all words are done; otherwise it returns decreaseHint, so the caller
    /// charges only for a real reveal when charging was asked for.
    /// </summary>
    public bool ShowLetter(bool decreaseHint = true)
    {
        if (_index >= _words.Count)
        {
            return false;
        }

        var word = _words[_index];
        if (word.IsCompleted())
        {
            // Words are filled in order. With "CAT" and "DOG", the fourth call finds CAT complete,
            // moves _index to DOG and reveals D.
            _index++;
        }
        if(_index >= _words.Count)
        {
            return false;
        }
        word = _words[_index];
        word.ShowLetter();
        return decreaseHint;
    }

    private void OnHintButtonHandler(object sender, Observer.HintButtonEventArgs args)
    {
        if(ShowLetter())
        {
            // DecreaseHint runs only when ShowLetter returned true.
            GameManager.Instance.DecreaseHint();
        }
    }
}
