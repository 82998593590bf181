/*
 * One-shot component that downloads a URL with WWW and hands the text to the callback, or null on
 * error. It then disposes the request and destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;

public class WWWGetJsonTextBehaviour : MonoBehaviour
{
    private Action<object> _callback;
    private WWW _www;
    private string _url;

    public void LoadJsonText(string url, Action<object> callback)
    {
        _url = url;
        _callback = callback;
        // The coroutine is started by name so that it can also be stopped by name.
        StartCoroutine("StartRequest");
    }

    private IEnumerator StartRequest()
    {
        _www = null;

        _www = new WWW(_url);
        yield return _www;

        // With a null callback the result is discarded, but cleanup and self-destruction still
        // run.
        if (_callback != null)
        {
            if (string.IsNullOrEmpty(_www.error))
            {
                _callback(_www.text);
            }
            else
            {
                Debug.Log("WWWLoadTextureMonoBehaviour 访问报错 URL " + _url + " error " + _www.error);
                _callback(null);
            }
        }

        _callback = null;
        _www.Dispose();
        _www = null;

        StopCoroutine("StartRequest");
        Destroy(this);
    }

    private void OnDestroy()
    {
        Debug.Log("WWWLoadTextureMonoBehaviour 释放了");
    }
}
