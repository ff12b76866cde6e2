/*
 * A plain player profile of score, swaps, language, and sound, tutorial and rating flags, saved as
 * JSON by PersistenceManager.
 */
using UnityEngine;

public class Player
{
    public int Score;

    public int Swaps;

    public SystemLanguage Language;

    public bool Sound;

    public bool TutorialFinished;

    public bool Rated;

    public Player()
    {
    }
}
