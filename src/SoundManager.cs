using System;
using UnityEngine;

/// <summary>
/// Plays the background music and the interface sounds through one AudioSource, kept across
/// scenes. Each Observer.SetSoundsActived toggles the sound: the source is muted or unmuted and
/// SaveGame.muted is written and saved.
/// </summary>
public class SoundManager : AdvancedMonoBehaviour<SoundManager>
{
    public AudioClip BGMusic;
    public AudioClip ButtonOnSound;
    public AudioClip ButtonOffSound;
    public AudioClip ButtonSliderSound;

    private AudioSource _audioSource;

    #region Monobehaviour

    protected void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.loop = true;
        // The music starts as the save left it.
        _audioSource.mute = GameManager.Instance.SlettersSaveGame != null && GameManager.Instance.SlettersSaveGame.muted;
    }

    protected void OnEnable()
    {
        Observer.SetSoundsActived += OnSetSoundsActivedHandler;
        Observer.SetRandomSoundToPlay += OnSetRandomSoundToPlayHandler;
        Observer.ButtonOnUI += OnButtonOnUIHandler;
        Observer.ButtonOffUI += OnButtonOffUIHandler;
        Observer.ButtonSliderUI += OnButtonSliderUIHandler;
    }

    protected void OnDisable()
    {
        Observer.SetSoundsActived -= OnSetSoundsActivedHandler;
        Observer.SetRandomSoundToPlay -= OnSetRandomSoundToPlayHandler;
        Observer.ButtonOnUI -= OnButtonOnUIHandler;
        Observer.ButtonOffUI -= OnButtonOffUIHandler;
        Observer.ButtonSliderUI -= OnButtonSliderUIHandler;
    }

    #endregion

    #region Class Methods

    /// <summary>
    /// Starts the background music unless it is already playing; false stops it.
    /// </summary>
    public void PlayBGMusic(bool play)
    {
        if (!play)
        {
            _audioSource.Stop();
            return;
        }
        if (_audioSource.isPlaying)
        {
            return;
        }
        _audioSource.clip = BGMusic;
        _audioSource.Play();
    }

    private void PlaySound(AudioClip clip)
    {
        if (clip != null)
        {
            _audioSource.PlayOneShot(clip);
        }
    }

    #endregion

    #region Observer Handlers

    /// <summary>
    /// Toggles from the source's own state, so a save restored from the server with muted set
    /// (GameManager.ReloadConfigReinstalledApp) mutes a source that was playing.
    /// </summary>
    private void OnSetSoundsActivedHandler(object sender, Observer.SetSoundsActivedEventArgs args)
    {
        bool muted = !_audioSource.mute;
        _audioSource.mute = muted;
        GameManager.Instance.SlettersSaveGame.muted = muted;
        GameManager.Instance.LocalSaveGame();
        if (!muted && args.PlayMusic)
        {
            PlayBGMusic(true);
        }
    }

    private void OnSetRandomSoundToPlayHandler(object sender, Observer.SetRandomSoundToPlayEventArgs args)
    {
        PlaySound(args.audio);
    }

    private void OnButtonOnUIHandler(object sender, EventArgs args)
    {
        PlaySound(ButtonOnSound);
    }

    private void OnButtonOffUIHandler(object sender, EventArgs args)
    {
        PlaySound(ButtonOffSound);
    }

    private void OnButtonSliderUIHandler(object sender, EventArgs args)
    {
        PlaySound(ButtonSliderSound);
    }

    #endregion
}
