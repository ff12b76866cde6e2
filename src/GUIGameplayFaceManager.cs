/*
 * Drives a face Animator through named triggers. While playing, an animator event calls
 * OnBackToIdle, which schedules a blink, a rare blink or a laugh two to four seconds later; those
 * trigger methods clear the idle flag 0.1 s afterwards so the next idle return schedules again.
 * Finish, exit and fade-panel-hide events cancel pending invokes, switch off random idle actions
 * and fire an ending, crying or hide trigger, after which idle returns play an ending animation.
 */
using UnityEngine;

public class GUIGameplayFaceManager : ColorMonoBehaviour
{
	// INSPECTOR
	public string _blinkTriggerName;
	public string _rareBlinkTriggerName;
	public string _laughTriggerName;
	public string _endingTriggerName;
	public string _rareEndingTriggerName;
	public string _cryingTriggerName;
	public string _panelHideTriggerName;

	// VARS
	private Animator _animator;
	private bool _enteredIdleState;
	/// <summary>
	/// Only ever set to true here, so once an end event arrives, idle returns never schedule random
	/// actions again.
	/// </summary>
	private bool _shouldntGenerateRandomAction;

	// UNITY CALLS
	protected void Awake()
	{
		SetupColors(LevelsRegister.Instance.CurrentLevelGroup);

		_animator = gameObject.GetComponent<Animator>();
	}

	protected void OnEnable()
	{
		Observer.FinishLevel += OnFinishLevel;
		Observer.ExitLevel += OnExitLevel;
		Observer.HideFadePanel += OnHidePanel;
	}

	protected void OnDisable()
	{
		Observer.FinishLevel -= OnFinishLevel;
		Observer.ExitLevel -= OnExitLevel;
		Observer.HideFadePanel -= OnHidePanel;
	}

	// ANIMATOR CALLBACKS
	public void OnBackToIdle()
	{
		// The flag keeps repeated idle callbacks from scheduling more than one action until
		// ResetIdleFlag clears it.
		if(!_enteredIdleState)
		{
			if(!_shouldntGenerateRandomAction)
			{
				GenerateNewAction();
			}
			else
			{
				GenerateEndGameAction();
			}

			_enteredIdleState = true;
		}
	}

	public void GenerateNewAction()
	{
		float seconds = Random.Range(2f, 4f);
		
		// A roll of 0.1 or less laughs (about 10%), up to 0.4 rare-blinks (about 30%), and
		// anything else blinks; a roll of 0.25 gives a rare blink.
		float roll = Random.value;
		if(roll <= 0.1f)
		{
			Invoke("GoToLaughState", seconds);
		}
		else if(roll <= 0.4f)
		{
			Invoke("GoToRareBlinkState", seconds);
		}
		else
		{
			Invoke("GoToBlinkState", seconds);
		}
	}

	public void GenerateEndGameAction()
	{
		float roll = Random.value;
		// About 40% of rolls play the rare ending and the rest the normal ending.
		if(roll <= 0.4f)
		{
			GoToRareEndingState();
		}
		else
		{
			GoToEndingState();
		}
	}

	public void OnFinishLevel(object sender, Observer.FinishLevelEventArgs args)
	{
		_shouldntGenerateRandomAction = true;
		// CancelInvoke drops any scheduled idle action and any pending ResetIdleFlag.
		CancelInvoke();
		GenerateEndGameAction();
	}

	public void OnExitLevel(object sender, System.EventArgs args)
	{
		_shouldntGenerateRandomAction = true;
		CancelInvoke();
		GoToCryingState();
	}

	public void OnHidePanel(object sender, System.EventArgs args)
	{
		_shouldntGenerateRandomAction = true;
		CancelInvoke();
		GoToPanelHideState();
	}

	// PRIVATE METHODS
	private void ResetIdleFlag()
	{
		_enteredIdleState = false;
	}

	private void GoToBlinkState()
	{
		_animator.SetTrigger(_blinkTriggerName);
		// The ending, crying and hide triggers do not reset the flag.
		Invoke("ResetIdleFlag", 0.1f);
	}

	private void GoToRareBlinkState()
	{
		_animator.SetTrigger(_rareBlinkTriggerName);
		Invoke("ResetIdleFlag", 0.1f);
	}

	private void GoToLaughState()
	{
		_animator.SetTrigger(_laughTriggerName);
		Invoke("ResetIdleFlag", 0.1f);
	}

	private void GoToEndingState()
	{
		_animator.SetTrigger(_endingTriggerName);
	}

	private void GoToRareEndingState()
	{
		_animator.SetTrigger(_rareEndingTriggerName);
	}

	private void GoToCryingState()
	{
		_animator.SetTrigger(_cryingTriggerName);
	}

	private void GoToPanelHideState()
	{
		_animator.SetTrigger(_panelHideTriggerName);
	}
}
