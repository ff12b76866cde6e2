using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Each detection sets the save's cheater flag and a reason, then saves locally at once so the flag
/// persists.
/// </summary>
public class CheaterManager : AdvancedMonoBehaviour<CheaterManager>
{
    protected void Awake()
    {
        // Kept across scene loads so detection callbacks still have a live target.
        DontDestroyOnLoad(this.gameObject);
    }

    public void Init()
    {
        // Detection starts only once Init is called.
        ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatDetected);
        ObscuredPrefs.onAlterationDetected = OnObscuredPrefsCheatDetected;
    }

    private void OnObscuredTypeCheatDetected()
    {
        // Every handler writes the same fields, so CheaterReason holds only the latest detection.
        AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.Cheater = true;
        AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.CheaterReason = "OnObscuredTypeCheat";
        AdvancedMonoBehaviour<GameManager>.Instance.LocalSaveGame();
    }

    private void OnObscuredPrefsCheatDetected()
    {

        AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.Cheater = true;
        AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.CheaterReason = "OnObscuredPrefsCheat";
        AdvancedMonoBehaviour<GameManager>.Instance.LocalSaveGame();
    }

    private void OnSpeedCheatDetected()
    {
        AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.Cheater = true;
        AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.CheaterReason = "OnSpeedCheat";
        AdvancedMonoBehaviour<GameManager>.Instance.LocalSaveGame();
    }

    private void OnWallCheatDetected()
    {
        AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.Cheater = true;
        AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.CheaterReason = "OnWallCheat";
        AdvancedMonoBehaviour<GameManager>.Instance.LocalSaveGame();
    }

    private void OnInjectionCheatDetected()
    {
        AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.Cheater = true;
        AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.CheaterReason = "OnInjectionCheat";
        AdvancedMonoBehaviour<GameManager>.Instance.LocalSaveGame();
    }
}
