/*
 * Starts a JSON text download by adding a new WWWGetJsonTextBehaviour to the global controller's
 * object for each call.
 */
using System;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class WWWGetJsonTextHelper
{
    public static void LoadJsonText(string url, Action<object> callback)
    {
        WWWGetJsonTextBehaviour loadWWWMonobehaviour = GetOrCreateItem();

        loadWWWMonobehaviour.LoadJsonText(url, callback);
    }

    private static WWWGetJsonTextBehaviour GetOrCreateItem()
    {
        GameObject globalObject = GlobalController.Instance.gameObject;
        // Each call adds a fresh component, which removes itself when its download ends.
        WWWGetJsonTextBehaviour loadWWWMonobehaviour = globalObject.AddComponent<WWWGetJsonTextBehaviour>();
        return loadWWWMonobehaviour;
    }
}
