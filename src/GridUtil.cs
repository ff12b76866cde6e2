/*
 * Picks board layout values and piece prefabs by the column count of the level that LevelsRegister
 * reports as current. Every property reads that count again on each access and returns the
 * matching field of GameConfiguration. The result therefore follows whatever level is current at
 * the moment of the call, and both singletons must be ready by then. Counts 3, 4 and 5 select
 * their own variant, and any other count, whether 6 or not, falls through to the 6 variant.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridUtil {
    /// <summary>
    /// Gap between pieces: a level with 4 columns yields PiecesSpacing4, while a level with 2 or 7
    /// columns yields PiecesSpacing6.
    /// </summary>
    public static float Spacing {
        get {
            int columns = LevelsRegister.Instance.CurrentLevel.Columns;
            if (columns == 3) {
                return GameConfiguration.Instance.PiecesSpacing3;
            } else if (columns == 4) {
                return GameConfiguration.Instance.PiecesSpacing4;
            } else if (columns == 5) {
                return GameConfiguration.Instance.PiecesSpacing5;
            }

            // Reached for 6 columns and also for any unexpected count, so an out-of-range value
            // quietly gets the 6 settings instead of an error.
            return GameConfiguration.Instance.PiecesSpacing6;
        }
    }

    /// <summary>
    /// Piece edge length, chosen by the same column rule as Spacing, so within one level the size
    /// and the gap share a variant number.
    /// </summary>
    public static float PieceSize {
        get {
            int columns = LevelsRegister.Instance.CurrentLevel.Columns;
            if (columns == 3) {
                return GameConfiguration.Instance.PieceSize3;
            } else if (columns == 4) {
                return GameConfiguration.Instance.PieceSize4;
            } else if (columns == 5) {
                return GameConfiguration.Instance.PieceSize5;
            }

            return GameConfiguration.Instance.PieceSize6;
        }
    }

    /// <summary>
    /// Integer font size for piece text: 5 columns gives PieceFontSize5, and PieceFontSize6 is
    /// reached only through the final fall-through return.
    /// </summary>
    public static int PieceFontSize {
        get {
            int columns = LevelsRegister.Instance.CurrentLevel.Columns;
            if (columns == 3) {
                return GameConfiguration.Instance.PieceFontSize3;
            } else if (columns == 4) {
                return GameConfiguration.Instance.PieceFontSize4;
            } else if (columns == 5) {
                return GameConfiguration.Instance.PieceFontSize5;
            }
            return GameConfiguration.Instance.PieceFontSize6;
        }
    }


    /// <summary>
    /// Returns the configured prefab reference for the current column count without instantiating
    /// anything.
    /// </summary>
    public static GameObject LetterPrefab {
        get {
            int columns = LevelsRegister.Instance.CurrentLevel.Columns;
            if (columns == 3) {
                return GameConfiguration.Instance.LetterPrefab3;
            } else if (columns == 4) {
                return GameConfiguration.Instance.LetterPrefab4;
            } else if (columns == 5) {
                return GameConfiguration.Instance.LetterPrefab5;
            }
            return GameConfiguration.Instance.LetterPrefab6;
        }
    }

    /// <summary>
    /// Same column rule as LetterPrefab, applied to the FixedLetter set of prefabs.
    /// </summary>
    public static GameObject FixedLetterPrefab {
        get {
            int columns = LevelsRegister.Instance.CurrentLevel.Columns;
            if (columns == 3) {
                return GameConfiguration.Instance.FixedLetterPrefab3;
            } else if (columns == 4) {
                return GameConfiguration.Instance.FixedLetterPrefab4;
            } else if (columns == 5) {
                return GameConfiguration.Instance.FixedLetterPrefab5;
            }
            return GameConfiguration.Instance.FixedLetterPrefab6;
        }
    }


    /// <summary>
    /// Block prefab for the current column count, taken from the BlockPrefab fields of the
    /// configuration.
    /// </summary>
    public static GameObject BlockPrefab {
        get {
            int columns = LevelsRegister.Instance.CurrentLevel.Columns;
            if (columns == 3) {
                return GameConfiguration.Instance.BlockPrefab3;
            } else if (columns == 4) {
                return GameConfiguration.Instance.BlockPrefab4;
            } else if (columns == 5) {
                return GameConfiguration.Instance.BlockPrefab5;
            }
            return GameConfiguration.Instance.BlockPrefab6;
        }
    }

    /// <summary>
    /// Heavy prefab variant, chosen with the same 3, 4, 5, otherwise 6 rule.
    /// </summary>
    public static GameObject HeavyPrefab {
        get {
            int columns = LevelsRegister.Instance.CurrentLevel.Columns;
            if (columns == 3) {
                return GameConfiguration.Instance.HeavyPrefab3;
            } else if (columns == 4) {
                return GameConfiguration.Instance.HeavyPrefab4;
            } else if (columns == 5) {
                return GameConfiguration.Instance.HeavyPrefab5;
            }
            return GameConfiguration.Instance.HeavyPrefab6;
        }
    }

    /// <summary>
    /// Light prefab variant, chosen by the same rule.
    /// </summary>
    public static GameObject LightPrefab {
        get {
            int columns = LevelsRegister.Instance.CurrentLevel.Columns;
            if (columns == 3) {
                return GameConfiguration.Instance.LightPrefab3;
            } else if (columns == 4) {
                return GameConfiguration.Instance.LightPrefab4;
            } else if (columns == 5) {
                return GameConfiguration.Instance.LightPrefab5;
            }
            return GameConfiguration.Instance.LightPrefab6;
        }
    }

    /// <summary>
    /// Jumping prefab variant, chosen by the same rule.
    /// </summary>
    public static GameObject JumpingPrefab {
        get {
            int columns = LevelsRegister.Instance.CurrentLevel.Columns;
            if (columns == 3) {
                return GameConfiguration.Instance.JumpingPrefab3;
            } else if (columns == 4) {
                return GameConfiguration.Instance.JumpingPrefab4;
            } else if (columns == 5) {
                return GameConfiguration.Instance.JumpingPrefab5;
            }
            return GameConfiguration.Instance.JumpingPrefab6;
        }
    }

    /// <summary>
    /// Sidescroller prefab variant, chosen by the same rule.
    /// </summary>
    public static GameObject SidescrollerPrefab {
        get {
            int columns = LevelsRegister.Instance.CurrentLevel.Columns;
            if (columns == 3) {
                return GameConfiguration.Instance.SidescrollerPrefab3;
            } else if (columns == 4) {
                return GameConfiguration.Instance.SidescrollerPrefab4;
            } else if (columns == 5) {
                return GameConfiguration.Instance.SidescrollerPrefab5;
            }
            return GameConfiguration.Instance.SidescrollerPrefab6;
        }
    }
}
