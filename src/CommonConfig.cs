/*
 * Holds static application settings: identifiers, version strings, region data and storage paths.
 * It also holds the server endpoints that InitServerUrl fills in, plus helpers that build store
 * links from BundleId.
 */
using System;
using UnityEngine;

public class CommonConfig
{
	public const string CurrentAppId = "105";

	public static string BundleId = "com.example.starshooter.us";

	/// <summary>
	/// Stays empty until InitServerUrl runs, so that call must come before any code reads these
	/// endpoint fields.
	/// </summary>
	public static string ServerUrl = string.Empty;

	public static string WebSocketUrl = string.Empty;

	public static string AvatarUrl = string.Empty;

	public const string AppleId = "YOUR_APPLE_APP_ID";

	public const ClientEnv env = ClientEnv.Production;

	public const FilePathType pathType = FilePathType.Resources;

	public static string app_version = "0.2.0";

	public static string res_version = "0.1.0";

	public const string VersionFileName = "VersionFile.txt";

	public static int TimeZone = 0;

	public static string Device = "IOS";

	public static string MobileRegionJson = "[\"Chinese\",\"China\"]";

	public static string AssetBundlePath = Application.streamingAssetsPath;

	public const string AppVersionKey = "AppVersion";

	public const string CurrentVersion = "1";

	public const string XXTEAWebKey = "YOUR_XXTEA_KEY";

	public const string KMD5KEY = "YOUR_MD5_KEY";

	public const string AppUrl = "https://play.google.com/store/apps/details?id={0}";

	public const string ReviewUrl = "https://play.google.com/store/apps/details?id={0}";

	public const string FacebookLikeURL = "https://www.facebook.com/examplegame";

	public static string GetIPInfoURL = "http://freegeoip.net/json/";

	public static string FacebookCheckURL = "https://www.facebook.com/favicon.ico";

	public static void InitServerUrl()
	{
		// An environment variable overrides the game server address when it is set; the socket and
		// avatar endpoints are always fixed.
		ServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://game-server.example/json";
		WebSocketUrl = "wss://game-server.example/socket";
		AvatarUrl = "https://game-server.example/image/avatar/";
	}

	public static bool IsProduction()
	{
		return true;
	}

	public static string GetChannel()
	{
		// The enum value is formatted by its name, so the label is the store prefix followed by
		// "Production".
		return string.Format("GooglePlay-{0}", ClientEnv.Production);
	}

	public static string GetAppUrl()
	{
		// BundleId fills the {0} placeholder, so changing BundleId at runtime changes both store
		// links these helpers return.
		return string.Format("https://play.google.com/store/apps/details?id={0}", BundleId);
	}

	public static string GetReviewUrl()
	{
		return string.Format("https://play.google.com/store/apps/details?id={0}", BundleId);
	}

	public static string GetSaveShareImgUrl()
	{
		string url = string.Empty;
		try
		{
			url = "/sdcard/DCIM/Camera";
		}
		catch
		{
			url = Application.persistentDataPath;
		}
		return url;
	}
}
