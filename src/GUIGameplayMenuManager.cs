/*
 * Keeps a sound toggle button's animation in step with the mute setting. OnEnable reads the saved
 * mute flag and plays the matching idle trigger, then subscribes to the shared sound-toggle event.
 * ButtonSound only raises that event, and the subscribed handler animates the button and flips the
 * local flag, so the flag follows what the button shows.
 */
using UnityEngine;

public class GUIGameplayMenuManager : MonoBehaviour
{
    public GameObject SoundButton;
    public GameObject MenuCloseButton;

    /// <summary>
    /// Read from the save game in InitSoundButton on every enable, then inverted by each
    /// sound-toggle event rather than re-read.
    /// </summary>
    private bool _soundMuted;

    #region Monobehaviour

    protected void OnEnable()
    {
        MenuCloseButton.gameObject.SetActive(true);
        InitSoundButton();
        Observer.SetSoundsActived += SetSoundEnableDisable;
    }

    protected void OnDisable()
    {
        MenuCloseButton.gameObject.SetActive(false);
        Observer.SetSoundsActived -= SetSoundEnableDisable;
    }

    #endregion

    #region Class Methods

    public void InitSoundButton()
    {
        _soundMuted = GameManager.Instance.SlettersSaveGame.muted;
        if (_soundMuted)
        {  
            SoundButton.GetComponent<Animator> ().SetTrigger ("IddleOff");
        }
        else
        {   		 
            SoundButton.GetComponent<Animator> ().SetTrigger ("IddleOn");
        }
    }

    public void ButtonSound()
    {
        Observer.OnSetSoundsActived(this, false);     		
    }

    /// <summary>
    /// The trigger comes from the state before the toggle, so muted plays "On" and unmuted plays
    /// "Off". The flag is inverted last, so the next event animates the other way.
    /// </summary>
    private void SetSoundEnableDisable(object sender, System.EventArgs evt)
    {
        if (_soundMuted)
        {  
            SoundButton.GetComponent<Animator> ().SetTrigger ("On");
        }
        else
        {   		 
            SoundButton.GetComponent<Animator>().SetTrigger("Off");
        }

        Observer.OnButtonOnUI(this);

        _soundMuted = !_soundMuted;
    }

    #endregion
}
