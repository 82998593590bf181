/*
 * Starts a texture download by adding a new WWWLoadTextureBehaviour to the global controller's
 * object, so several calls run as separate components at the same time.
 */
using System;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class WWWLoadTextureHelper
{
    public static void LoadTexture(string url, Action<object> callback)
    {
        WWWLoadTextureBehaviour loadWWWMonobehaviour  = GetOrCreateItem();

        loadWWWMonobehaviour.LoadTexture(url, callback);
    }

    private static WWWLoadTextureBehaviour GetOrCreateItem()
    {
        GameObject globalObject = GlobalController.Instance.gameObject;
        // Each call adds a new component, which destroys itself after its callback.
        WWWLoadTextureBehaviour loadWWWMonobehaviour = globalObject.AddComponent<WWWLoadTextureBehaviour>();
        return loadWWWMonobehaviour;
    }
}
