/*
 * Describes one popup button: its label, its prefab, and its click action.
 */
using UnityEngine;
using UnityEngine.Events;

public class PopupButton
{
    public string Text;
    public UnityAction<Popup> Action;
    public GameObject Prefab;
}
