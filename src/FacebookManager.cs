/*
 * Starts the Facebook SDK, logs the player in with read permissions when no Facebook ID is saved
 * yet, and stores the returned user ID in the local save. Init leads to FBInitSuccessHandler,
 * which calls Login, and the login callback then writes the ID.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

public class FacebookManager : AdvancedMonoBehaviour<FacebookManager>
{
    private List<string> _perms = new List<string>() { "public_profile", "email", "user_friends" };

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(FBInitSuccessHandler, FBHideUnityHandler);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    public void Login()
    {
        // Login is skipped once an ID is stored, so a linked player is not asked again.
        if (string.IsNullOrEmpty(GameManager.Instance.SlettersSaveGame.FacebookID))
        {
            FB.LogInWithReadPermissions(_perms, FBLoginHandler);
        }
    }

    private void FBInitSuccessHandler()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }

        Login();
    }

    private void FBHideUnityHandler(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Game time is paused while the SDK's UI hides the game and runs at normal speed again
            // when it returns.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private void FBLoginHandler(ILoginResult result)
    {
        // Checks the SDK's login state, not the result, so a cancelled or failed login writes
        // nothing.
        if (FB.IsLoggedIn)
        {
            var aToken = AccessToken.CurrentAccessToken;
            GameManager.Instance.SlettersSaveGame.FacebookID = aToken.UserId;
            GameManager.Instance.LocalSaveGame();
        }
    }
}
