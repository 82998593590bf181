// Stands in for the Unity engine: Resources (reading the project's res/ folder), TextAsset and
// AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Loads assets from the res/ folder (setting RES_PATH; default: the first "res" folder found
	/// walking up from the current directory, then from the program's directory). A Unity path
	/// has no extension: "Config/user" is res/Config/user.* (names match whatever the case).
	/// Text files come back as TextAsset, .png as Texture2D; an art asset that is not there
	/// (texture, sprite, font, audio clip, material, prefab) comes back as a blank stand-in.
	/// </summary>
	public class Resources
	{
		private static readonly string[] s_TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv", ".plist", ".html", ".htm", ".yaml", ".fnt" };

		private static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif" };

		private static string s_Root;

		internal static string Root
		{
			get
			{
				if (s_Root == null)
				{
					s_Root = Environment.GetEnvironmentVariable("RES_PATH");
					if (string.IsNullOrEmpty(s_Root))
					{
						s_Root = FindUp(Directory.GetCurrentDirectory()) ?? FindUp(AppContext.BaseDirectory) ?? Path.Combine(Directory.GetCurrentDirectory(), "res");
					}
				}
				return s_Root;
			}
		}

		private static string FindUp(string start)
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string candidate = Path.Combine(dir.FullName, "res");
				if (Directory.Exists(candidate))
				{
					return candidate;
				}
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		private static Object Load(string path, Type type)
		{
			foreach (string file in FindFiles(path))
			{
				Object asset = LoadFile(file, type);
				if (asset != null)
				{
					asset.name = Path.GetFileName(path);
					return asset;
				}
			}
			return Placeholder(path, type);
		}

		public static ResourceRequest LoadAsync(string path)
		{
			ResourceRequest request = new ResourceRequest();
			EngineHost.NextFrame(() =>
			{
				request.m_Asset = Load(path);
				request.m_IsDone = true;
			});
			return request;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation operation = new AsyncOperation();
			EngineHost.NextFrame(() => operation.m_IsDone = true);
			return operation;
		}

		/// <summary>
		/// res/&lt;path&gt;.&lt;any extension&gt;, each part of the path matched without regard to case.
		/// </summary>
		private static List<string> FindFiles(string path)
		{
			List<string> files = new List<string>();
			string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
			string dir = Root;
			for (int i = 0; i < parts.Length - 1; i++)
			{
				dir = MatchEntry(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i]);
				if (dir == null)
				{
					return files;
				}
			}
			if (Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir))
				{
					if (string.Equals(Path.GetFileNameWithoutExtension(file), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase))
					{
						files.Add(file);
					}
				}
			}
			// Text files first, so an untyped load of a name with both a text file and an image
			// gives the text.
			files.Sort((a, b) => HasExtension(a, s_TextExtensions) != HasExtension(b, s_TextExtensions) ? (HasExtension(a, s_TextExtensions) ? -1 : 1) : string.CompareOrdinal(a, b));
			return files;
		}

		private static string MatchEntry(string[] entries, string name)
		{
			foreach (string entry in entries)
			{
				if (string.Equals(Path.GetFileName(entry), name, StringComparison.OrdinalIgnoreCase))
				{
					return entry;
				}
			}
			return null;
		}

		private static bool HasExtension(string file, string[] extensions)
		{
			return Array.IndexOf(extensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
		}

		/// <summary>
		/// The file as an asset of the asked type, or null if it is not one.
		/// </summary>
		private static Object LoadFile(string file, Type type)
		{
			if (HasExtension(file, s_TextExtensions) && type.IsAssignableFrom(typeof(TextAsset)))
			{
				return new TextAsset(File.ReadAllBytes(file));
			}
			if (HasExtension(file, s_ImageExtensions))
			{
				if (type.IsAssignableFrom(typeof(Texture2D)))
				{
					return Texture2D.FromFile(File.ReadAllBytes(file));
				}
				if (type == typeof(Sprite))
				{
					Texture2D texture = Texture2D.FromFile(File.ReadAllBytes(file));
					return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				}
			}
			return null;
		}

		/// <summary>
		/// The blank stand-in of an art asset that is not in res/, or null for other types.
		/// </summary>
		private static Object Placeholder(string path, Type type)
		{
			Object placeholder = null;
			if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				placeholder = new Texture2D(2, 2);
			}
			else if (type == typeof(Sprite))
			{
				placeholder = Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
			}
			else if (type == typeof(Font))
			{
				placeholder = new Font();
			}
			else if (type == typeof(AudioClip))
			{
				placeholder = new AudioClip();
			}
			else if (type == typeof(Material))
			{
				placeholder = new Material(Shader.Find("Sprites/Default"));
			}
			else if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract))
			{
				// A prefab: an object outside the scenes that Instantiate copies.
				EngineHost.s_CreatingAsset = true;
				GameObject prefab = new GameObject(Path.GetFileName(path));
				EngineHost.s_CreatingAsset = false;
				placeholder = type == typeof(GameObject) ? prefab : prefab.AddComponent(type);
			}
			if (placeholder != null)
			{
				placeholder.name = Path.GetFileName(path);
			}
			return placeholder;
		}
	}

	/// <summary>
	/// A text or binary file of the project.
	/// </summary>
	public class TextAsset : Object
	{
		private readonly byte[] m_Bytes;

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public string text
		{
			get
			{
				int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
			}
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public override string ToString()
		{
			return text;
		}
	}

	/// <summary>
	/// A bundle of assets on disk. The stand-in reads no bundle format: loading one logs that it
	/// cannot be read and gives null, as the engine does with a file that is not a bundle.
	/// </summary>
	public class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path)
		{
			Debug.LogError(File.Exists(path) ? "Unable to read header from archive file: " + path : "Unable to open archive file: " + path);
			return null;
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			AssetBundleCreateRequest request = new AssetBundleCreateRequest();
			EngineHost.NextFrame(() =>
			{
				request.m_AssetBundle = LoadFromFile(path);
				request.m_IsDone = true;
			});
			return request;
		}

		public T[] LoadAllAssets<T>() where T : Object
		{
			return new T[0];
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			AssetBundleRequest request = new AssetBundleRequest();
			EngineHost.NextFrame(() => request.m_IsDone = true);
			return request;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
