// Stands in for the Unity engine: scenes (UnityEngine.SceneManagement) over the scene table the
// host registers with EngineHost.RegisterScene, and the UnityEngine.Events delegates of their
// events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		internal int m_Handle;

		internal Scene(int handle)
		{
			m_Handle = handle;
		}

		public int buildIndex
		{
			get { return SceneManager.Data(m_Handle)?.buildIndex ?? -1; }
		}

		public string name
		{
			get { return SceneManager.Data(m_Handle)?.name; }
		}

		/// <summary>
		/// The live root objects of the scene, in the order they were made.
		/// </summary>
		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in EngineHost.LiveGameObjects())
			{
				if (go.transform.parent == null && go.m_SceneHandle == m_Handle)
				{
					roots.Add(go);
				}
			}
			return roots.ToArray();
		}

		public static bool operator ==(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle == rhs.m_Handle;
		}

		public static bool operator !=(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle != rhs.m_Handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene scene && scene.m_Handle == m_Handle;
		}

		public override int GetHashCode()
		{
			return m_Handle;
		}
	}

	/// <summary>
	/// Loads the registered scenes. A load asked for during a frame happens at the start of the
	/// next one: in Single mode the loaded scenes' objects (not those kept by DontDestroyOnLoad)
	/// are destroyed and sceneUnloaded raised for each scene, then the new scene's objects are
	/// made (and woken), then activeSceneChanged, then sceneLoaded; Start follows in that frame.
	/// </summary>
	public class SceneManager
	{
		internal sealed class SceneData
		{
			public int handle;

			public int buildIndex;

			public string name;

			public bool loaded;

			public bool untitled;
		}

		private sealed class BuildEntry
		{
			public string name;

			public Action populate;
		}

		internal const int DontDestroyOnLoadHandle = 1;

		private static readonly Dictionary<int, BuildEntry> s_Build = new Dictionary<int, BuildEntry>();

		private static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();

		private static int s_NextHandle = 2;

		private static SceneData s_Active;

		private static SceneData s_Loading;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static event UnityAction<Scene> sceneUnloaded;

		public static event UnityAction<Scene, Scene> activeSceneChanged;

		static SceneManager()
		{
			s_Scenes[DontDestroyOnLoadHandle] = new SceneData { handle = DontDestroyOnLoadHandle, buildIndex = -1, name = "DontDestroyOnLoad", loaded = true };
			// The untitled scene the engine starts with, before the first load.
			s_Active = new SceneData { handle = s_NextHandle++, buildIndex = -1, name = "", loaded = true, untitled = true };
			s_Scenes[s_Active.handle] = s_Active;
		}

		internal static void Register(int buildIndex, string name, Action populate)
		{
			s_Build[buildIndex] = new BuildEntry { name = name, populate = populate };
		}

		internal static SceneData Data(int handle)
		{
			SceneData data;
			return s_Scenes.TryGetValue(handle, out data) ? data : null;
		}

		internal static Scene SceneForHandle(int handle)
		{
			return new Scene(handle);
		}

		/// <summary>
		/// The scene a new object goes to: the scene being loaded, else the active scene.
		/// </summary>
		internal static int HandleForNewObject
		{
			get { return (s_Loading ?? s_Active).handle; }
		}

		public static Scene GetActiveScene()
		{
			return new Scene(s_Active.handle);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			EngineHost.NextFrame(() => Load(sceneBuildIndex, mode));
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			AsyncOperation operation = new AsyncOperation();
			EngineHost.NextFrame(() =>
			{
				Load(sceneBuildIndex, mode);
				operation.m_IsDone = true;
			});
			return operation;
		}

		private static void Load(int buildIndex, LoadSceneMode mode)
		{
			BuildEntry entry;
			if (!s_Build.TryGetValue(buildIndex, out entry))
			{
				Debug.LogError("Scene with build index: " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData scene in new List<SceneData>(s_Scenes.Values))
				{
					if (scene.loaded && scene.handle != DontDestroyOnLoadHandle)
					{
						Unload(scene);
					}
				}
			}
			SceneData loaded = new SceneData { handle = s_NextHandle++, buildIndex = buildIndex, name = entry.name, loaded = true };
			s_Scenes[loaded.handle] = loaded;
			SceneData previousLoading = s_Loading;
			s_Loading = loaded;
			try
			{
				entry.populate?.Invoke();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			s_Loading = previousLoading;
			if (mode == LoadSceneMode.Single)
			{
				SceneData previous = s_Active;
				s_Active = loaded;
				activeSceneChanged?.Invoke(new Scene(previous.handle), new Scene(loaded.handle));
			}
			sceneLoaded?.Invoke(new Scene(loaded.handle), mode);
		}

		private static void Unload(SceneData scene)
		{
			foreach (GameObject root in new Scene(scene.handle).GetRootGameObjects())
			{
				EngineHost.DestroyNow(root);
			}
			scene.loaded = false;
			if (!scene.untitled)
			{
				sceneUnloaded?.Invoke(new Scene(scene.handle));
			}
		}
	}
}
