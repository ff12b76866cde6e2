/*
 * One answer word shown as a row of TriviaLetter tiles. Bind makes a tile for each letter or
 * digit, skipping spaces and punctuation, and ShowLetter reveals the tiles left to right, one per
 * call. IsCompleted becomes true once every tile is revealed; for a word with no letters or
 * digits, it is true from the start.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TriviaWord : MonoBehaviour
{
    public Image Border;

    private List<TriviaLetter> _letters;

    private int _index;

    private string _word;

    public void Awake()
    {
        // Bind adds to this list, so Awake must have run before Bind is called.
        _letters = new List<TriviaLetter>();
        Border.color = LevelsRegister.Instance.CurrentLevelGroup.DarkBackgroundColor;
    }

    public void Bind(string word)
    {
        _word = word;
        // For example, "don't stop" yields tiles D,O,N,T,S,T,O,P; the apostrophe and space are
        // skipped.
        foreach (var letter in word.Where(char.IsLetterOrDigit))
        {
            var letterObject = Instantiate(GameConfiguration.Instance.TriviaLetter);
            letterObject.transform.SetParent(transform, false);
            var triviaLetter = letterObject.GetComponent<TriviaLetter>();
            triviaLetter.Bind(letter);
            _letters.Add(triviaLetter);
        }
    }

    public void ShowLetter()
    {
        // Calls past the last tile do nothing, so _index never goes beyond the tile count.
        if (_index >= _letters.Count)
        {
            return;
        }
        _letters[_index].Animate();
        _index++;
    }

    public bool IsCompleted()
    {
        return _index >= _letters.Count;
    }

}
