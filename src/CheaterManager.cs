/*
 * Marks the shared save data as a cheater when the anti-cheat library reports tampering, and
 * writes that save to local storage at once. Init has to be called to register the handlers with
 * the detector and the protected prefs. Each handler sets the cheater flag and a reason string,
 * then saves.
 */
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CheaterManager : AdvancedMonoBehaviour<CheaterManager>
{
    protected void Awake()
    {
        // Kept alive across scene loads so the registered callbacks still point at a living
        // object.
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        // Tampering is only reported to this class after Init has registered these callbacks.
        ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatDetected);
        ObscuredPrefs.onAlterationDetected = OnObscuredPrefsCheatDetected;
    }

    private void OnObscuredTypeCheatDetected()
    {
        GameManager.Instance.SlettersSaveGame.Cheater = true;
        GameManager.Instance.SlettersSaveGame.CheaterReason = "OnObscuredTypeCheat";
        // Saved straight away so the flag and reason persist even if the session ends right after.
        GameManager.Instance.LocalSaveGame();
    }

    private void OnObscuredPrefsCheatDetected()
    {

        GameManager.Instance.SlettersSaveGame.Cheater = true;
        GameManager.Instance.SlettersSaveGame.CheaterReason = "OnObscuredPrefsCheat";
        GameManager.Instance.LocalSaveGame();
    }

    private void OnSpeedCheatDetected()
    {
        GameManager.Instance.SlettersSaveGame.Cheater = true;
        GameManager.Instance.SlettersSaveGame.CheaterReason = "OnSpeedCheat";
        GameManager.Instance.LocalSaveGame();
    }

    private void OnWallCheatDetected()
    {
        GameManager.Instance.SlettersSaveGame.Cheater = true;
        GameManager.Instance.SlettersSaveGame.CheaterReason = "OnWallCheat";
        GameManager.Instance.LocalSaveGame();
    }

    private void OnInjectionCheatDetected()
    {
        GameManager.Instance.SlettersSaveGame.Cheater = true;
        GameManager.Instance.SlettersSaveGame.CheaterReason = "OnInjectionCheat";
        GameManager.Instance.LocalSaveGame();
    }
}
