/*
 * Runs a paged tutorial in which a holder of page cells slides left or right by one canvas width,
 * moved by buttons or by a drag. _screenIndex holds the current page. Next and previous switch the
 * page dots, tween the holder with DOTween and start that page's character animation when the
 * slide ends. Moving past the last page, or pressing skip, sends analytics and leaves through the
 * tutorial manager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialCanvas : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

	public RectTransform _tutorialHolderTransform;
	public System.Collections.Generic.List<GameObject> _screensList;
	public System.Collections.Generic.List<TutorialCharacterAnimator> _characterAnimatorsList;
	public System.Collections.Generic.List<GameObject> _pageBallsList;

	private bool _isInteractable = true;
	private bool _skipped = false;
	private int _screenIndex;
	private float _xTargetPos;

	private Vector2 _lastFingerPosition;
	private Vector2 _initialDragPos;
	private GridLayoutGroup _tutorialHolderGrid;

	private	void OnEnable()
	{
		_tutorialHolderGrid = _tutorialHolderTransform.gameObject.GetComponent<GridLayoutGroup>(); 

		// Each grid cell and the holder take this canvas's size, so one page fills the view and
		// page offsets are whole multiples of its width.
		var cellSize = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x
									, gameObject.GetComponent<RectTransform>().sizeDelta.y);

		_tutorialHolderGrid.cellSize = cellSize;
		_tutorialHolderTransform.sizeDelta = cellSize;

		if(_characterAnimatorsList[_screenIndex] != null)
		{
			_characterAnimatorsList[_screenIndex].StartAnimation();
		}
	}

	public void GoToNextScreen()
	{
		if(_isInteractable)
		{
			// The index goes up before the bounds check, so on the last page it ends one past the
			// end and the tutorial closes instead of sliding.
			_screenIndex++;

			if(_screenIndex < _screensList.Count)
			{
				Observer.OnButtonOnUI(this);
				_pageBallsList[_screenIndex -1].SetActive(false);
				_pageBallsList[_screenIndex].SetActive(true);

				// Pages sit left to right, so page n is at minus n widths: with a width of 1080,
				// page 2 targets -2160.
				_xTargetPos = _screenIndex * -GetComponent<RectTransform>().sizeDelta.x;
				_tutorialHolderTransform.DOLocalMoveX(_xTargetPos
					, GameConfiguration.Instance.TutorialSlideDuration)
					.SetEase(GameConfiguration.Instance.TutorialSlideEase)
					.OnComplete(AnimateCurrentScreen);
			}
			else
			{
				SaveTutorialCompletion();
				GUITutorialManager.Instance.GoBack();
			}
		}
	}

	public void GoToPreviousScreen()
	{
		if(_isInteractable)
		{
			// There is no lower bound check here; OnEndDrag only calls this when the index is
			// above zero.
			_screenIndex--;
			Observer.OnButtonOnUI(this);
			_pageBallsList[_screenIndex +1].SetActive(false);
			_pageBallsList[_screenIndex].SetActive(true);

			_xTargetPos = _screenIndex * -GetComponent<RectTransform>().sizeDelta.x;
			_tutorialHolderTransform.DOLocalMoveX(_xTargetPos
									, GameConfiguration.Instance.TutorialSlideDuration)
									.SetEase(GameConfiguration.Instance.TutorialSlideEase)
				.OnComplete(AnimateCurrentScreen); 
		}
	}

	public void OnPressSkip()
	{
		_skipped = true;
		// Every page after the current one is hidden so none of them shows while the tutorial
		// closes.
		if(_screenIndex < _screensList.Count -1)
		{
			for(int i = 0; i < _screensList.Count; i++)
			{
				if(i > _screenIndex)
				{
					_screensList[i].SetActive(false);
				}
			}
		}
        AnalyticManager.Instance.Track(new EventToTrack()
        {
            Event = "SKIP_TUTORIAL",
            Tag = "SKIP_TUTORIAL"
        });
        Observer.OnButtonOffUI(this);
		
		SaveTutorialCompletion();
		GUITutorialManager.Instance.GoBack();
	}


	private void SaveTutorialCompletion()
	{
		// Only a tutorial that ran to the end reports completion, because skip sets _skipped
		// first.
		if(!_skipped)
        {
            AnalyticManager.Instance.Track(new EventToTrack()
            {
                Event = "FINISHED_TUTORIAL",
                Tag = "FINISHED_TUTORIAL"
            });
        }
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		_lastFingerPosition = eventData.position;
		_initialDragPos = _tutorialHolderTransform.localPosition;
		// Stops any running slide so the finger takes over the holder's position.
		_tutorialHolderTransform.DOKill();
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector2 touchDelta = eventData.position - _lastFingerPosition;
		_lastFingerPosition = eventData.position;

		// The holder stays between 0 and minus the canvas width times the page count.
		var newX = (Mathf.Clamp(_tutorialHolderTransform.localPosition.x + touchDelta.x
			,-(GetComponent<RectTransform>().sizeDelta.x * _screensList.Count),0));

		_tutorialHolderTransform.localPosition = new Vector2(newX
			, _tutorialHolderTransform.localPosition.y);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		_lastFingerPosition = Vector2.zero;
		// Any net move to the left, however small, counts as a swipe to the next page. Any other
		// drag goes back one page, unless the first page is showing.
		if(_tutorialHolderTransform.localPosition.x < _initialDragPos.x)
		{
			GoToNextScreen();
		}
		else if(_screenIndex > 0)
		{
			GoToPreviousScreen();
		}
	}

	public void AnimateCurrentScreen()
	{
		if(_characterAnimatorsList[_screenIndex] != null)
		{
			_characterAnimatorsList[_screenIndex].StartAnimation();
		}
	}
}
