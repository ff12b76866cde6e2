/*
 * Plays a Spine intro animation after a delay, then chains more animations through the skeleton's
 * completion event. Without looping, every completion plays the idle clip once more. With looping,
 * completions switch between idle and intro with no end. Start subscribes the handler and
 * OnDestroy removes it.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;

public class TutorialCharacterAnimator : MonoBehaviour
{
	public string _introAnimName;
	public string _idleAnimName;
	public bool _loopEntireAnimation;
	public float _delayToStartAnimation = 1;
	public bool AnimateOnAwake = true;

	private SkeletonGraphic _skeleton;
	private bool _isSecondAnimPlayed = false;

	void Start()
	{
		_skeleton = gameObject.GetComponent<SkeletonGraphic>();
		_skeleton.AnimationState.Complete += HandleCompleteEvent;
	}

	void OnDestroy()
	{
		_skeleton.AnimationState.Complete -= HandleCompleteEvent;
	}

	public void StartAnimation()
	{
		StartCoroutine(InnerStartAnimation());
	}

	private IEnumerator InnerStartAnimation()
	{
		// The wait is _delayToStartAnimation seconds, which defaults to 1.
		yield return new WaitForSeconds(_delayToStartAnimation);
		AnimateIntro();
	}

	private void AnimateIntro()
	{
		_skeleton.AnimationState.SetAnimation(0, _introAnimName, false);
	}

	private void HandleCompleteEvent(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if(!_loopEntireAnimation)
		{
			// The loop flag is false here, so idle plays once and its own completion starts it
			// again.
			_skeleton.AnimationState.SetAnimation(0, _idleAnimName, _loopEntireAnimation);
		}
		else
		{
			if(!_isSecondAnimPlayed)
			{
				_skeleton.AnimationState.SetAnimation(0, _idleAnimName, false);
				_isSecondAnimPlayed = true;
			}
			else
			{
				_skeleton.AnimationState.SetAnimation(0, _introAnimName, false);
				_isSecondAnimPlayed = false;
			}
		}
	}
}
