/*
 * Unity component that keeps the Desc_Loading package loaded for its own lifetime: it adds the
 * package in Awake, removes it in OnDestroy, and turns off multi-touch in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransitionController : MonoBehaviour
{
    private Dictionary<string, object> _battleOverData;

    void OnDestroy()
    {
        Common.Log("TransitionController 释放了");
        CacheManager.RemovePackage("Desc_Loading");
    }

    void Awake()
    {
        CacheManager.AddPackage("Desc_Loading");
    }

    void Start()
    {
        GlobalController.Instance.SetMultiTouchEnabled(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
