using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

public class ServerManager : AdvancedMonoBehaviour<ServerManager>
{
	#region Members
	/// <summary>
	/// Both fields are reassigned at the start of each request method.
	/// </summary>
	private UTF8Encoding _encode;
	private Dictionary<string, string> _serverHeader;
	/// <summary>
	/// Base address to which each path constant below is appended.
	/// </summary>
	private const string Address = "https://game-backend.example";
	private const string LevelUP = "/api/Level/Up";
	private const string LevelPlayers = "/api/Level/Players";
	private const string AddInAppPurchaseURL = "/api/InApp/ReceiptValidation";
	private const string LevelUserStatistic = "/api/LevelUserStatistic/Add";
	private const string TimeStamp = "/api/TimeStamp/GetUTCTime";
	private const string Player = "/api/Player/Add";
	private const string Session = "/api/Session/Generate";
	private const string AddSaveGame = "/api/SaveGame/Add";
	private const string GetSaveGame = "/api/SaveGame/Load";
	#endregion
	#region Unity Methods
	protected void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}
	#endregion
	#region Public Methods
	/// <summary>
	/// Reports how many players beat a level. On success it uses the server count and caches it per
	/// level. Otherwise it uses the cached count, or 150 when none exists. Example: offline with 42
	/// cached gives 42; offline with nothing cached gives 150.
	/// </summary>
	public IEnumerator Players( Level level, UnityAction<long> callback )
	{
		bool success = false;
		long players = 150;
		_encode = new UTF8Encoding();
		string data = JsonUtility.ToJson( new LevelRequest{
			Level = level.Id
		} );
		string address = Address + LevelPlayers;
		_serverHeader = new Dictionary<string, string> ();
		_serverHeader.Add( "Content-Type", "application/json" );
		WWW serverRequest = new WWW( address, _encode.GetBytes( data ), _serverHeader );
		yield return serverRequest;
		if ( serverRequest.error == null ) 
		{
			LevelResponse response = new LevelResponse();
			response = JsonUtility.FromJson<LevelResponse>( serverRequest.text );
			success = response.ResponseMessage.Equals( "SUCCESS" );
			players = success ? response.Players : players;
		}
		if ( success )
		{
			if ( GameManager.Instance.SlettersSaveGame.PlayerBeatenLevel.ContainsKey(level.Id) )
			{
				GameManager.Instance.SlettersSaveGame.PlayerBeatenLevel[level.Id] = players;
			}
			else
			{
				GameManager.Instance.SlettersSaveGame.PlayerBeatenLevel.Add( level.Id, players );
			}
		}
		else
		{
			players = GameManager.Instance.SlettersSaveGame.PlayerBeatenLevel.ContainsKey(level.Id) ?
				GameManager.Instance.SlettersSaveGame.PlayerBeatenLevel[level.Id] :
				players;
		}
		callback.Invoke( players );
	}
	/// <summary>
	/// Applies only to levels not yet in FinishedLevels. For those, the callback runs at once,
	/// before the request is sent, and the reply is never read. Finished levels get no callback.
	/// </summary>
	public IEnumerator LevelUp( Level level, UnityAction<Level> callback )
	{
		if ( !GameManager.Instance.SlettersSaveGame.FinishedLevels.Contains(level.Id) )
		{
			callback.Invoke( level );
			_encode = new UTF8Encoding();
			string data = JsonUtility.ToJson( new LevelRequest{
				Level = level.Id
			} );
			string address = Address + LevelUP;
			_serverHeader = new Dictionary<string, string> ();
			_serverHeader.Add( "Content-Type", "application/json" );
			WWW serverRequest = new WWW( address, _encode.GetBytes( data ), _serverHeader );
			yield return serverRequest;
		}
		else
		{
			yield return null;
		}
	}
	/// <summary>
	/// Posts the receipt and passes the server's product ID to the callback on SUCCESS. On a
	/// transport error or any other message it passes an empty string, so both failures look the
	/// same to the caller.
	/// </summary>
	public IEnumerator AddInAppPurchase( AddInAppPurchaseRequest receipt, UnityAction<string> callback )
	{
		_encode = new UTF8Encoding();
		string data = JsonUtility.ToJson( receipt );
		string address = Address + AddInAppPurchaseURL;
		address = address.Trim ();
		string productID = string.Empty;
		_serverHeader = new Dictionary<string, string>();
		_serverHeader.Add( "Content-Type", "application/json" );
		WWW serverRequest = new WWW( address, _encode.GetBytes( data ), _serverHeader );
		yield return serverRequest;
		if ( serverRequest.error == null ) 
		{
			AddInAppReceiptResponse response = new AddInAppReceiptResponse();
			response = JsonUtility.FromJson<AddInAppReceiptResponse>( serverRequest.text );
			productID = response.ResponseMessage.Equals( "SUCCESS" ) ? response.ProductID : string.Empty;
		}
		callback.Invoke( productID );
	}

	/// <summary>
	/// Posts the move count for a level and ignores the reply. With no stored device ID, the
	/// current tick count is sent as the player ID, so each such post carries a different ID.
	/// </summary>
	public IEnumerator LevelUserStatistics( Level level, int moves )
	{
		_encode = new UTF8Encoding();
		string data = JsonUtility.ToJson( new LevelUserStatisticRequest{
			LevelID = level.Id,
			PlayerID = string.IsNullOrEmpty(GameManager.Instance.SlettersSaveGame.UniqueDeviceID) ? DateTime.Now.Ticks.ToString() : GameManager.Instance.SlettersSaveGame.UniqueDeviceID,
			Moves = moves
		} );
		string address = Address + LevelUserStatistic;
		_serverHeader = new Dictionary<string, string> ();
		_serverHeader.Add( "Content-Type", "application/json" );
		WWW serverRequest = new WWW( address, _encode.GetBytes( data ), _serverHeader );
		yield return serverRequest;
	}
	/// <summary>
	/// Calls back exactly once: with the server time on SUCCESS, otherwise with the device's
	/// UtcNow. DateTimeOffset.DateTime keeps the parsed clock reading and drops its offset, so a
	/// time written with +02:00 is not shifted to UTC.
	/// </summary>
	public IEnumerator GetUTCTime( UnityAction<DateTime> callback )
	{
		_encode = new UTF8Encoding();
		string address = Address + TimeStamp;
		WWW serverRequest = new WWW( address );
		yield return serverRequest;
		if ( serverRequest.error == null ) 
		{
			TimeStampResponse response = JsonUtility.FromJson<TimeStampResponse>( serverRequest.text );
			callback.Invoke( response.ResponseMessage.Equals( "SUCCESS" ) ? DateTimeOffset.Parse( response.Now ).DateTime : DateTime.UtcNow );
		}
		else
		{
			callback.Invoke( DateTime.UtcNow );
		}
	}
	/// <summary>
	/// Registers the player with platform ID, name, OS and a fixed language. On success it stores
	/// the token. When load is true, LoadSaveGame then invokes the callback; on every other path
	/// the callback runs here.
	/// </summary>
	public IEnumerator RegisterPlayer( string name, bool load, UnityAction callback )
	{
		bool success = false;
		SessionResponse response = new SessionResponse();
		_encode = new UTF8Encoding();
		string data = JsonUtility.ToJson( new PlayerRequest
			{
				SocialPlatformID = GameManager.Instance.SlettersSaveGame.SocialPlatformID,
				Name = name,
				OS = Application.platform.ToString(),
				Language = "en-us"
			} );
		string address = Address + Player;
		_serverHeader = new Dictionary<string, string> ();
		_serverHeader.Add( "Content-Type", "application/json" );
		WWW serverRequest = new WWW( address, _encode.GetBytes( data ), _serverHeader );
		yield return serverRequest;
		if ( serverRequest.error == null ) 
		{
			response = new SessionResponse();
			response = JsonUtility.FromJson<SessionResponse>( serverRequest.text );
			success = ( response.ResponseMessage.Equals( "SUCCESS" ) );
		}
		if ( success )
		{
			GameManager.Instance.SlettersSaveGame.Token = response.Token;
			if ( load )
			{
				// Runs as a separate coroutine on GameManager, so this coroutine finishes without
				// waiting for the download.
				GameManager.Instance.StartCoroutine( LoadSaveGame(callback) );
			}
			else
			{
				callback.Invoke();
			}
		}
		else
		{
			callback.Invoke();
		}
	}
	/// <summary>
	/// Requests a new session for the stored platform ID and replaces the token on SUCCESS. A
	/// failure keeps the old token and reports nothing.
	/// </summary>
	public IEnumerator GetUserToken()
	{
		bool success = false;
		SessionResponse response = new SessionResponse();
		_encode = new UTF8Encoding();
		string data = JsonUtility.ToJson( new SessionRequest
			{
				SocialPlatformID = GameManager.Instance.SlettersSaveGame.SocialPlatformID
			} );
		string address = Address + Session;
		_serverHeader = new Dictionary<string, string> ();
		_serverHeader.Add( "Content-Type", "application/json" );
		WWW serverRequest = new WWW( address, _encode.GetBytes( data ), _serverHeader );
		yield return serverRequest;
		if ( serverRequest.error == null ) 
		{
			response = new SessionResponse();
			response = JsonUtility.FromJson<SessionResponse>( serverRequest.text );
			success = ( response.ResponseMessage.Equals( "SUCCESS" ) );
		}
		if ( success )
		{
			GameManager.Instance.SlettersSaveGame.Token = response.Token;
		}
	}
	/// <summary>
	/// Uploads the whole save game: serialized with Json.NET, encrypted with Rijndael using the
	/// password stored in that save, and sent with the token header. The reply is not read.
	/// </summary>
	public IEnumerator SaveGame()
	{
		_encode = new UTF8Encoding();
		string data = JsonConvert.SerializeObject( new SaveGameRequest
			{
				SaveGame = Cryptography.Encrypt<RijndaelManaged>( JsonConvert.SerializeObject(GameManager.Instance.SlettersSaveGame), GameManager.Instance.SlettersSaveGame.PasswordToEncrypt, true )
			});
		string address = Address + AddSaveGame;
		_serverHeader = new Dictionary<string, string> ();
		_serverHeader.Add( "Content-Type", "application/json" );
		_serverHeader.Add( "SlettersTokenAPI", GameManager.Instance.SlettersSaveGame.Token );
		WWW serverRequest = new WWW( address, _encode.GetBytes( data ), _serverHeader );
		yield return serverRequest;
	}
	/// <summary>
	/// Downloads the save using the token header. An empty SaveGame string counts as no save and
	/// leaves local data untouched. The callback runs once whatever the outcome.
	/// </summary>
	public IEnumerator LoadSaveGame( UnityAction callback )
	{
		bool success = false;
		SaveGameResponse response = new SaveGameResponse();
		_encode = new UTF8Encoding();
		string address = Address + GetSaveGame;
		_serverHeader = new Dictionary<string, string> ();
		_serverHeader.Add( "SlettersTokenAPI", GameManager.Instance.SlettersSaveGame.Token );
		WWW serverRequest = new WWW( address, null, _serverHeader );
		yield return serverRequest;
		if ( serverRequest.error == null ) 
		{
			response = new SaveGameResponse();
			response = JsonConvert.DeserializeObject<SaveGameResponse>( serverRequest.text );
			success = ( response.ResponseMessage.Equals( "SUCCESS" ) && !response.SaveGame.Equals( string.Empty ) );
		}
		if ( success )
		{
			// Decryption uses the password from the save being replaced, which is read before the
			// assignment. The decoded save then replaces the whole local save, is saved locally,
			// and the configuration is reloaded.
			GameManager.Instance.SlettersSaveGame = JsonConvert.DeserializeObject<SaveGame>( Cryptography.Decrypt<RijndaelManaged>( response.SaveGame, GameManager.Instance.SlettersSaveGame.PasswordToEncrypt, true ) );
			GameManager.Instance.LocalSaveGame();
			GameManager.Instance.ReloadConfigReinstalledApp();
		}
		callback.Invoke();
	}
	#endregion
}
