/*
 * Signs the player in through the Google Play Games platform and, when online, registers them with
 * the backend. SharedLetter is a serializable record of one letter and two word indices.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.SocialPlatforms;

[Serializable]
public class SharedLetter
{
    public string Letter;
    public int WordIndex01;
    public int WordIndex02;
}
public class SocialManager : AdvancedMonoBehaviour<SocialManager>
{
	#region Unity Methods
	private void Awake()
	{
		DontDestroyOnLoad (gameObject);
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		GooglePlayGames.PlayGamesPlatform.Activate ();
	}
	#endregion
	#region Public Methods
	public void Init( UnityAction init )
	{
		Social.localUser.Authenticate((bool success) => 
			{
				if ( success || Social.localUser.authenticated ) 
				{
					if( !Application.internetReachability.Equals( NetworkReachability.NotReachable ) )
					{
						// True when no platform ID was stored or a different account signed in.
						// Only then does registration also download the server save.
						bool reload = string.IsNullOrEmpty( GameManager.Instance.SlettersSaveGame.SocialPlatformID ) ||
										 !GameManager.Instance.SlettersSaveGame.SocialPlatformID.Equals( Social.localUser.id );
						GameManager.Instance.SlettersSaveGame.SocialPlatformID = Social.localUser.id;
						GameManager.Instance.StartCoroutine( ServerManager.Instance.RegisterPlayer( Social.localUser.userName, reload, init ) );
					}
					else
					{
						init.Invoke();
					}
				}
				else
				{
					init.Invoke();
				}
		 	});
	}
	#endregion
}
