// Stands in for GraphUtil, the helper of the Facebook SDK's sample game: reads picture and paging
// links out of Graph API answers, builds the picture query and loads an image from a URL.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GraphUtil
{
    // Graph answers nest the link as picture.data.url; null when it is absent.
    public static string DeserializePictureURL(object userObject)
    {
        return Field(Field(Field(userObject, "picture"), "data"), "url") as string;
    }

    // The link to the next page of a paged answer (paging.next); null on the last page.
    public static string DeserializeNextURL(object data)
    {
        return Field(Field(data, "paging"), "next") as string;
    }

    public static string GetPictureQuery(string userId, int width, int height)
    {
        return string.Format("/{0}/picture?width={1}&height={2}", userId, width, height);
    }

    // The callback gets the image once it has loaded; it is not called when loading fails.
    public static void LoadImgFromURL(string url, Action<Texture> callback)
    {
        var go = new GameObject("GraphUtilImageLoader");
        go.hideFlags = HideFlags.HideInHierarchy;
        UnityEngine.Object.DontDestroyOnLoad(go);
        var loader = go.AddComponent<GraphUtilImageLoader>();
        loader.StartCoroutine(loader.Load(url, callback));
    }

    private static object Field(object dictionary, string key)
    {
        var fields = dictionary as IDictionary<string, object>;
        object value;
        return fields != null && fields.TryGetValue(key, out value) ? value : null;
    }
}

internal sealed class GraphUtilImageLoader : MonoBehaviour
{
    internal IEnumerator Load(string url, Action<Texture> callback)
    {
        var www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            callback(www.texture);
        }
        Destroy(gameObject);
    }
}
