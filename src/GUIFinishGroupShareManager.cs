/*
 * Renders a shareable result image. Awake applies the next group's colors and the star count
 * phrase. When a screenshot event arrives, one frame later shareCamera is rendered into its target
 * texture. That texture is copied into a new RGB24 texture, which is sent back through Observer.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GUIFinishGroupShareManager : ColorMonoBehaviour
{
	public Camera shareCamera;
	public bool IsUnlockScreen;

	public RectTransform MainPanel;
	public Canvas MainCanvas;
	public GameObject NextButton;
	public Text PhraseText;


	protected void Awake()
	{
		SetupColors(
			LevelsRegister.Instance.GetNextLevelGroupToUnlock());

		PhraseText.text = string.Format("You got all {0} stars!",
			LevelsRegister.Instance.CurrentLevelGroup.AggregatedLevels.Count);
	}

	protected void OnEnable()
	{
		Observer.TakeScreenshot += OnTakeScreenshotHandler;
	}

	protected void OnDisable()
	{
		Observer.TakeScreenshot -= OnTakeScreenshotHandler;
	}

	private void OnTakeScreenshotHandler(object sender, Observer.TakeScreenshotEventArgs args)
	{
		GameManager.Instance.StartCoroutine(TakeScreenshot());
	}

	private IEnumerator TakeScreenshot()
	{
		// Waits one frame so the screen has updated before it is captured.
		yield return null;
		Observer.OnGetScreenshot(this, GetPicShare());
	}

	public Texture2D GetPicShare()
	{
		// ReadPixels reads from the active render texture, so the camera's target must be made
		// active first.
		RenderTexture.active = shareCamera.targetTexture;
		shareCamera.Render();
		Texture2D picShare = new Texture2D(shareCamera.targetTexture.width, shareCamera.targetTexture.height, TextureFormat.RGB24, false);
		picShare.ReadPixels(new Rect(0, 0, shareCamera.targetTexture.width, shareCamera.targetTexture.height), 0, 0);
		picShare.Apply();
		return picShare;
	}
}
