// Stand-in for the UniShare plug-in's UniShare component: records each share (image and text) instead of opening the share sheet.
using System.Collections.Generic;
using UnityEngine;

public class UniShare : MonoBehaviour
{
    /// <summary>Every share, in order: the image and the text that went with it.</summary>
    public static readonly List<KeyValuePair<Texture2D, string>> Shared = new List<KeyValuePair<Texture2D, string>>();

    public string ShareText;

    public void ShareScreenshot(Texture2D screenshot)
    {
        Shared.Add(new KeyValuePair<Texture2D, string>(screenshot, ShareText));
        Debug.Log("Shared a screenshot: " + ShareText);
    }
}
