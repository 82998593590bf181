/*
 * Resolves logical file names to locations through an index loaded once from Resources, then loads
 * assets from Resources or from asset bundles on disk, either at once or through coroutines.
 * OnInit builds a hidden, persistent GameObject whose FileEngine component runs those coroutines,
 * and fills the name index from VersionFiles/FileStruct. Every load starts with
 * GetRelativePathForFile, which yields the stored path and its FilePathType. Resources entries
 * load by that path directly, and other types become full disk paths through GetFullPathForFile.
 * Failed lookups log a warning and return null, or pass null to the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// An empty MonoBehaviour that only hosts coroutines, since FileUtils itself is not a component.
/// </summary>
internal class FileEngine : MonoBehaviour
{
}

public class FileUtils : SingletonData<FileUtils>
{
	private GameObject _gameObject;

	private FileEngine _engine;

	private Dictionary<string, FileStruct> _files;

	/// <summary>
	/// Builds the Spine file names from a prefix; for example, "hero" gives "hero.skel.bytes" and
	/// "hero.atlas.txt".
	/// </summary>
	public static string spineFileName(string prefix)
	{
		return prefix + ".skel.bytes";
	}

	public static string spineAtlasName(string prefix)
	{
		return prefix + ".atlas.txt";
	}

	public static string spineMatName(string prefix)
	{
		return prefix + "_Material.mat";
	}

	public static string spineSkeletonDataName(string prefix)
	{
		return prefix + "_SkeletonData.asset";
	}

	protected void LoadFilePaths(Dictionary<string, FileStruct> files, string path)
	{
		string content = ObjectConvert.toString(Resources.Load(path));
		// Each line is name, path type, path and a fourth field, separated by commas, and lines
		// without exactly four fields are skipped. The fourth field is never read, so a trailing
		// carriage return left by splitting on '\n' alone does not affect the name or path.
		string[] lines = content.Split('\n');
		foreach (string line in lines)
		{
			string[] fields = line.Split(',');
			if (fields.Length == 4)
			{
				FileStruct fileStruct = new FileStruct();
				fileStruct.name = fields[0];
				fileStruct.pathType = (FilePathType)ObjectConvert.toInt(fields[1]);
				fileStruct.path = fields[2];
				// Dictionary.Add throws on a duplicate name, so each name may appear only once in
				// the index.
				files.Add(fileStruct.name, fileStruct);
			}
		}
	}

	public void LoadFromFileAsync<T>(string fileName, Action<T> callback) where T : UnityEngine.Object
	{
		FilePathType type;
		string relativePathForFile = GetRelativePathForFile(fileName, out type);
		if (relativePathForFile == null)
		{
			callback(null);
			return;
		}
		if (type == FilePathType.Resources)
		{
			// Resources entries skip path building because Resources.LoadAsync takes the relative
			// path as it is.
			StartCoroutine(LoadResourcesAsync(relativePathForFile, callback));
			return;
		}
		string fullPathForFile = GetFullPathForFile(relativePathForFile, type);
		if (fullPathForFile == null)
		{
			callback(null);
			return;
		}
		StartCoroutine(LoadAssetBundleAssetAsync(fullPathForFile, callback));
	}

	private IEnumerator LoadResourcesAsync<T>(string path, Action<T> callback) where T : UnityEngine.Object
	{
		ResourceRequest request = Resources.LoadAsync(path);
		yield return request;
		callback(request.asset as T);
	}

	private IEnumerator LoadAssetBundleAssetAsync<T>(string path, Action<T> callback) where T : UnityEngine.Object
	{
		// On bundle failure the callback is invoked with null.
		AssetBundleCreateRequest abRequest = AssetBundle.LoadFromFileAsync(path);
		yield return abRequest;
		AssetBundle ab = abRequest.assetBundle;
		if (ab == null)
		{
			Debug.LogWarningFormat("Failed to load AssetBundle: {0}", path);
			callback(null);
			yield break;
		}
		// The asset is looked up by the bundle's file name, so each bundle is expected to hold an
		// asset named like its file.
		AssetBundleRequest request = ab.LoadAssetAsync(Path.GetFileName(path));
		yield return request;
		callback(request.asset as T);
		// The bundle is unloaded only after the callback returns, and the loaded asset is kept.
		ab.Unload(false);
	}

	public T LoadFromFile<T>(string fileName) where T : UnityEngine.Object
	{
		FilePathType type;
		string relativePathForFile = GetRelativePathForFile(fileName, out type);
		if (relativePathForFile == null)
		{
			Debug.LogWarningFormat("Can't find file name {0}", fileName);
			return null;
		}
		if (type == FilePathType.Resources)
		{
			return Resources.Load<T>(relativePathForFile);
		}
		string fullPathForFile = GetFullPathForFile(relativePathForFile, type);
		if (fullPathForFile == null)
		{
			return null;
		}
		// This bundle is unloaded (keeping the loaded assets) once its assets are loaded.
		AssetBundle assetBundle = AssetBundle.LoadFromFile(fullPathForFile);
		if (assetBundle == null)
		{
			Debug.LogWarningFormat("Can't find assetbundle name {0}", fullPathForFile);
			return null;
		}
		// Only the first asset of type T is returned, so such bundles are expected to hold one
		// asset of that type.
		T[] assets = assetBundle.LoadAllAssets<T>();
		assetBundle.Unload(false);
		if (0 < assets.Length)
		{
			return assets[0];
		}
		Debug.LogWarningFormat("Can't find assetbundle asset {0}", fileName);
		return null;
	}

	public AssetBundle LoadBundleFromFile(string fileName)
	{
		string fullPath = GetFullPath(fileName);
		if (fullPath == null)
		{
			return null;
		}
		// Unlike LoadFromFile, this leaves the bundle loaded and the caller must unload it, as
		// CacheUtils.RemoveAssetBundle does.
		AssetBundle result = AssetBundle.LoadFromFile(fullPath);
		return result;
	}

	public void LoadBundleFromFileAsync(string fileName, Action<AssetBundle> callback)
	{
		string fullPath = GetFullPath(fileName);
		if (fullPath == null)
		{
			callback(null);
		}
		else
		{
			StartCoroutine(LoadAssetBundleAsync(fullPath, callback));
		}
	}

	private IEnumerator LoadAssetBundleAsync(string fullPath, Action<AssetBundle> callback)
	{
		AssetBundleCreateRequest abRequest = AssetBundle.LoadFromFileAsync(fullPath);
		yield return abRequest;
		AssetBundle ab = abRequest.assetBundle;
		if (ab == null)
		{
			Debug.LogWarningFormat("Failed to load AssetBundle: {0}", fullPath);
			callback(null);
		}
		else
		{
			callback(ab);
		}
	}

	public string GetFullPath(string fileName)
	{
		FilePathType type;
		string relativePathForFile = GetRelativePathForFile(fileName, out type);
		if (relativePathForFile == null)
		{
			return null;
		}
		string fullPathForFile = GetFullPathForFile(relativePathForFile, type);
		return fullPathForFile;
	}

	public string GetRelativePathForFile(string fileName, out FilePathType type)
	{
		// .plist names are looked up as .json, so "a.plist" resolves to the entry for "a.json".
		if (fileName.EndsWith(".plist"))
		{
			fileName = fileName.Replace(".plist", ".json");
		}
		FileStruct fileStruct;
		if (_files.TryGetValue(fileName, out fileStruct))
		{
			type = fileStruct.pathType;
			return fileStruct.path;
		}
		Debug.LogWarningFormat("File: {0} not exist", fileName);
		// The out parameter must be assigned even on a miss; callers check the null path before
		// using the type.
		type = FilePathType.PersistentDataPath;
		return null;
	}

	public string GetFullPathForFile(string relativePath, FilePathType type = FilePathType.Resources)
	{
		if (type == FilePathType.Resources)
		{
			// Resources paths stay relative because Resources.Load resolves them itself.
			return relativePath;
		}
		string fullPath = null;
		switch (type)
		{
		case FilePathType.StreamingAssets:
			fullPath = Path.Combine(Application.dataPath + "!assets", relativePath);
			break;
		case FilePathType.PersistentDataPath:
			fullPath = Path.Combine(Application.persistentDataPath, relativePath);
			break;
		case FilePathType.DataPath:
			fullPath = Path.Combine(Application.dataPath, relativePath);
			break;
		case FilePathType.TemporaryCachePath:
			fullPath = Path.Combine(Application.temporaryCachePath, relativePath);
			break;
		}
		// Any path type without a case above leaves fullPath null and ends here.
		if (null == fullPath)
		{
			Debug.LogWarningFormat("File: {0} not exist in PathType: {1}, fullPath: {2}", relativePath, type, fullPath);
			return null;
		}
		return fullPath;
	}

	private void StartCoroutine(IEnumerator routine)
	{
		_engine.StartCoroutine(routine);
	}

	private void StopCoroutine(IEnumerator routine)
	{
		_engine.StopCoroutine(routine);
	}

	protected override void OnInit()
	{
		_gameObject = new GameObject("[FileUtils]");
		_gameObject.hideFlags = HideFlags.HideInHierarchy;
		_gameObject.SetActive(true);
		UnityEngine.Object.DontDestroyOnLoad(_gameObject);
		_engine = _gameObject.AddComponent<FileEngine>();
		string path = string.Format("{0}/FileStruct", "VersionFiles");
		_files = new Dictionary<string, FileStruct>();
		LoadFilePaths(_files, path);
	}
}
