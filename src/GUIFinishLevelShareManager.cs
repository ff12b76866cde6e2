/*
 * Builds the share image by rendering a dedicated camera into its target texture and copying the
 * result into a new Texture2D. A TakeScreenshot event starts a coroutine that waits one frame and
 * then raises GetScreenshot with that texture. SetScreenshotMessage copies the phrase and author
 * into this screen's texts, so the image shows the finish screen's phrase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class GUIFinishLevelShareManager : ColorMonoBehaviour
{
	// INSPECTOR
	public Camera shareCamera;
	public bool IsUnlockScreen;
	public RectTransform MainPanel;
	public Text PhraseText;
	public Text AuthorText;
	public Canvas MainCanvas;
	public GameObject NextButton;

	// UNITY CALLS
	protected void Awake()
	{
		Setup();
	}

	protected void OnEnable()
	{
		Observer.TakeScreenshot += OnTakeScreenshotHandler;
		Observer.SetScreenshotMessage += OnScreenshotMessageHandler;
	}

	protected void OnDisable()
	{
		Observer.TakeScreenshot -= OnTakeScreenshotHandler;
		Observer.SetScreenshotMessage -= OnScreenshotMessageHandler;
	}

	private void OnTakeScreenshotHandler(object sender, Observer.TakeScreenshotEventArgs args)
	{
		GameManager.Instance.StartCoroutine(TakeScreenshot());
	}

	private void OnScreenshotMessageHandler(object sender, Observer.SetScreenshotMessageEventArgs args)
	{
		PhraseText.text = args.message;
		AuthorText.text = args.author;
	}

	private IEnumerator TakeScreenshot()
	{
		// Waits one frame so changes made in the requesting frame, such as new texts, are in the
		// render.
		yield return null;
		Observer.OnGetScreenshot(this, GetPicShare());
	}

	public Texture2D GetPicShare()
	{
		// ReadPixels copies from RenderTexture.active, so the camera's target is made active
		// before rendering and reading; shareCamera needs a target texture.
		RenderTexture.active = shareCamera.targetTexture;
		shareCamera.Render();
		
		Texture2D picShare = new Texture2D(shareCamera.targetTexture.width, shareCamera.targetTexture.height, TextureFormat.RGB24, false);
		picShare.ReadPixels(new Rect(0, 0, shareCamera.targetTexture.width, shareCamera.targetTexture.height), 0, 0);
		// Apply uploads the read pixels; a new RGB24 texture without mipmaps, the size of the
		// target, is created on each call.
		picShare.Apply();
		
		return picShare;
	}

	// PRIVATE METHODS
	private void Setup()
	{
		SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
	}
}
