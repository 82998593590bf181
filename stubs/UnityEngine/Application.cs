// Stands in for the Unity engine: Application, Screen and SystemInfo for the game's Android build on a
// desktop host.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hungarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public enum DeviceType
	{
		Unknown = 0,
		Handheld = 1,
		Console = 2,
		Desktop = 3
	}

	public enum NPOTSupport
	{
		None = 0,
		Restricted = 1,
		Full = 2
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13
	}

	public class Application
	{
		public delegate void LowMemoryCallback();

		private static string s_PersistentDataPath;

		/// <summary>
		/// Setting PERSISTENT_DATA_PATH, default "PersistentData" in the current directory;
		/// made if missing.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				// The path is resolved once and kept for the life of the process, where Unity
				// gives a fixed folder chosen by the platform for each app.
				if (s_PersistentDataPath == null)
				{
					string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(path))
					{
						path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
					}
					Directory.CreateDirectory(path);
					s_PersistentDataPath = Path.GetFullPath(path);
				}
				return s_PersistentDataPath;
			}
		}

		/// <summary>
		/// The program's folder.
		/// </summary>
		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
		}

		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), identifier);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// The player settings of this game (its version and bundle id).
		/// </summary>
		public static string version
		{
			// These are fixed strings here, where Unity returns the version and bundle identifier
			// from the build's player settings.
			get { return "0.2.0"; }
		}

		public static string identifier
		{
			get { return "com.example.starshooter.us"; }
		}

		/// <summary>
		/// This game's build: Android (its store is Google Play, as the purchasing stand-in says).
		/// </summary>
		public static RuntimePlatform platform
		{
			// This is always Android, even on the desktop host that runs this stub.
			get { return RuntimePlatform.Android; }
		}

		/// <summary>
		/// The language of the system's culture (English when it names none).
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				if (culture.TwoLetterISOLanguageName == "zh")
				{
					return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				}
				SystemLanguage language;
				while (culture.Parent != CultureInfo.InvariantCulture && culture.Parent != culture)
				{
					culture = culture.Parent;
				}
				return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.English;
			}
		}

		public static bool isPlaying
		{
			// This is always true here, where Unity returns false in the editor outside play mode.
			get { return true; }
		}

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// This event is declared but never raised in this stub, where Unity raises it when the
		/// device runs low on memory.
		/// </summary>
		public static event LowMemoryCallback lowMemory;

		/// <summary>
		/// Opens no browser: logs the address.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
		}
	}

	public class Screen
	{
		public static int width
		{
			// The size is a fixed 1920 by 1080 here, where Unity returns the current screen or
			// window size in pixels.
			get { return 1920; }
		}

		public static int height
		{
			get { return 1080; }
		}

		/// <summary>
		/// Setting the orientation or the autorotate flags only stores the value here, where Unity
		/// rotates the screen.
		/// </summary>
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		public static bool autorotateToLandscapeLeft { get; set; } = true;

		public static bool autorotateToLandscapeRight { get; set; } = true;

		public static bool autorotateToPortrait { get; set; } = true;

		public static bool autorotateToPortraitUpsideDown { get; set; } = true;

		public static int sleepTimeout { get; set; } = -2;
	}

	public sealed class SystemInfo
	{
		public static string deviceModel
		{
			get { return "PC"; }
		}

		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		public static DeviceType deviceType
		{
			get { return DeviceType.Desktop; }
		}

		public static string deviceUniqueIdentifier
		{
			// This is a fixed placeholder here, where Unity returns an identifier unique to the
			// device.
			get { return "n/a"; }
		}

		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}

		public static string processorType
		{
			get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); }
		}

		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}

		public static int systemMemorySize
		{
			// This is the memory the .NET garbage collector reports as available, in megabytes,
			// where Unity reports the device's system memory.
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static int graphicsDeviceID
		{
			get { return 0; }
		}

		public static string graphicsDeviceName
		{
			get { return "Null Device"; }
		}

		public static string graphicsDeviceVendor
		{
			get { return "Unity Technologies"; }
		}

		public static int graphicsDeviceVendorID
		{
			get { return 0; }
		}

		public static string graphicsDeviceVersion
		{
			get { return "NULL 1.0 [1.0]"; }
		}

		public static int graphicsMemorySize
		{
			get { return 0; }
		}

		public static int graphicsPixelFillrate
		{
			get { return -1; }
		}

		public static int graphicsShaderLevel
		{
			get { return 0; }
		}

		public static int maxTextureSize
		{
			get { return 8192; }
		}

		public static NPOTSupport npotSupport
		{
			get { return NPOTSupport.Full; }
		}

		public static int supportedRenderTargetCount
		{
			get { return 1; }
		}

		public static bool supports3DTextures
		{
			get { return false; }
		}

		public static bool supportsAccelerometer
		{
			get { return false; }
		}

		public static bool supportsComputeShaders
		{
			get { return false; }
		}

		public static bool supportsGyroscope
		{
			get { return false; }
		}

		public static bool supportsImageEffects
		{
			get { return false; }
		}

		public static bool supportsInstancing
		{
			get { return false; }
		}

		public static bool supportsLocationService
		{
			get { return false; }
		}

		public static bool supportsRenderTextures
		{
			get { return true; }
		}

		public static bool supportsRenderToCubemap
		{
			get { return false; }
		}

		public static bool supportsShadows
		{
			get { return false; }
		}

		public static bool supportsSparseTextures
		{
			get { return false; }
		}

		public static int supportsStencil
		{
			get { return 0; }
		}

		public static bool supportsVertexPrograms
		{
			get { return true; }
		}

		public static bool supportsVibration
		{
			get { return false; }
		}
	}
}
