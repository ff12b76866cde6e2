using System;
using UnityEngine;

/// <summary>
/// Holds server time once fetched and advances it as the device clock runs on; until then, and if
/// the fetch fails, UTCTime returns the device clock.
/// </summary>
public class TimeStampManager : AdvancedMonoBehaviour<TimeStampManager>
{
	#region Members
	private DateTime? _currentUTCTime;
	private DateTime _deviceUTCTime;
	#endregion
	#region Properties
	public DateTime UTCTime
	{
		get
		{
			return _currentUTCTime.HasValue ? _currentUTCTime.Value + ( DateTime.UtcNow - _deviceUTCTime ) : DateTime.UtcNow;
		}
	}
	#endregion
	#region Unity Methods
	protected void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}
	#endregion
	#region Public Methods
	public void Init()
	{
		// Runs on GameManager so the coroutine is not tied to this object's lifetime.
		GameManager.Instance.StartCoroutine( ServerManager.Instance.GetUTCTime( SetUTCTime ) );
	}
	#endregion
	#region Private Methods
	private void SetUTCTime( DateTime now )
	{
		_currentUTCTime = now;
		_deviceUTCTime = DateTime.UtcNow;
	}
	#endregion
}
