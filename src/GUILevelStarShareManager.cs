/*
 * Renders a share image for the current level. Start fills a caption with the level number, group
 * name and category. While enabled, the component listens for TakeScreenshot and runs a coroutine
 * on GameManager that waits one frame. It then renders shareCamera into its target texture, copies
 * the pixels into a new RGB24 texture and hands that texture out through Observer.OnGetScreenshot.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUILevelStarShareManager : ColorMonoBehaviour
{

	public Camera shareCamera;

    public RectTransform MainPanel;

    public Text PhraseText;

    // Use this for initialization
    protected void Awake()
    {
        SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
    }

    protected void Start()
    {
        PhraseText.text = string.Format("Level {0} in ''{1}'' on {2}", LevelsRegister.Instance.CurrentLevel.LevelNumber, LevelsRegister.Instance.CurrentLevelGroup.Name, LevelsRegister.Instance.CurrentGroupCategory);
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

    private System.Collections.IEnumerator TakeScreenshot()
    {
        yield return null;
        Observer.OnGetScreenshot(this, GetPicShare());
    }

    public Texture2D GetPicShare()
    {
        // ReadPixels copies from whatever RenderTexture.active is, so the camera's target must be
        // made active before the read; it is left active afterwards, and every call allocates a
        // new texture sized to that target.
        RenderTexture.active = shareCamera.targetTexture;
        shareCamera.Render();
        Texture2D pic = new Texture2D(shareCamera.targetTexture.width, shareCamera.targetTexture.height, TextureFormat.RGB24, false);
        pic.ReadPixels(new Rect(0, 0, shareCamera.targetTexture.width, shareCamera.targetTexture.height), 0, 0);
        pic.Apply();
        return pic;
    }

}
