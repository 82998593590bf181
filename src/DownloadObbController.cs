/*
 * Makes sure the main expansion file is present before additively loading scene 0. On Android, if
 * the file is missing, it starts a fetch and then polls every frame until a main path appears; in
 * every other case it loads the scene at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DownloadObbController : MonoBehaviour
{

	/// <summary>
	/// True only while a fetch started by InitObb is pending; Update polls only in that state.
	/// </summary>
	bool _downloading;

	void Start ()
	{
		_downloading = InitObb ();
		if (!_downloading) {
			SceneManager.LoadScene(0, LoadSceneMode.Additive);
		}
	}

	void Update ()
	{
		if (!_downloading) {
			return;
		}

		string expPath = GooglePlayDownloader.GetExpansionFilePath ();
		string mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);
		string patchPath = GooglePlayDownloader.GetPatchOBBPath (expPath);

		if (mainPath != null) {
			SceneManager.LoadScene (0, LoadSceneMode.Additive);
			_downloading = false;
		}
	}

	bool InitObb ()
	{
		if (!GooglePlayDownloader.RunningOnAndroid()) {
			Debug.Log ("GooglePlayDownloader Not RunningOnAndroid");
			return false;
		}
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null) {
			return false;
		}
        Debug.LogFormat ("GooglePlayDownloader expPath: {0}", expPath);
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        Debug.LogFormat ("GooglePlayDownloader mainPath: {0}", mainPath);
		if (mainPath == null)
		{
            GooglePlayDownloader.FetchOBB();
            Debug.Log ("GooglePlayDownloader FetchOBB");
			return true;
		}
		// The main expansion file is already present, so Start loads the scene without waiting.
		return false;
	}

}
