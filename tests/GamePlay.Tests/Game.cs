// The test harness: one game for the whole test assembly, joined as the Player joins it. Its first
// use starts the server stand-in in this process on a free port, points GAME_SERVER_URL at it and
// PERSISTENT_DATA_PATH at a fresh temp folder, registers the Player's scenes and loads scene 0.
// A test then drives frames and looks:
//   Game.Home()               the home view; the first call takes a new user's whole way home once
//                             (log-in, cutscene, the start's pop-ups, the tutorial), recorded in
//                             LoginWait, WayHome, CutsceneLines, StartPopups and GuideLifeCycleTests
//   Game.RunUntil(() => ..)   frames until the condition holds (false after Limit real seconds)
//   Game.Run(seconds)         frames for that much game time
//   Game.Top<T>()             the top window of type T on GRoot, or null
//   Game.Find<T>()            the first T on a root object of the active scene, or null
//   Game.Tap(obj)             a tap (false when a tap can't reach obj)
//   Game.Open<T>(button)      a tap that opens a new window T; Game.Close(window[, button])
//   Game.Windows()            the pop-ups open; Game.Close(before) closes those opened since
//   Game.Sent(command)        the requests the server received, in order, e.g. Sent("user.login")
//   Game.Arrange(tables, ..)  this player's tables changed on the server, then synced to the client
//   Game.Register(prefix, ..) another player, over HTTP; Game.Call(userId, command, ..) its commands
//   Game.Scenes               the build indexes of the scenes loaded, in order
//   new Child(dll, ..)        another program (Player.dll, GameServer.dll) and its output lines
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Desc_EduMain;
using FairyGUI;
using GameServer;
using Newtonsoft.Json.Linq;
using QuavoLin.NotificationCenter;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public const float Step = 1f / 30f;

	/// <summary>
	/// A frame takes at least Step / Speed of real time, so that a reply from the server comes
	/// within a few frames, as on a good network, and well within the game's request time-outs
	/// (which count game time).
	/// </summary>
	public const double Speed = 5;

	public const double Limit = 20;

	public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "gameplay-tests-" + Guid.NewGuid().ToString("N"));

	public static readonly List<int> Scenes = new List<int>();

	/// <summary>
	/// The requests sent while the login window waited for its tap, and those sent from the start
	/// until the home scene's first frames.
	/// </summary>
	public static List<ReceivedRequest> LoginWait, WayHome;

	/// <summary>
	/// The start's pop-ups on top at home, in order, until the tutorial's name window: each closed
	/// by its close button (as the code closes it where it has none).
	/// </summary>
	public static readonly List<string> StartPopups = new List<string>();

	static bool WentHome;

	static string HomeFailure;

	static Game()
	{
		Server.Start(0);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.ServerUrl);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
		SceneManager.sceneLoaded += (scene, mode) => Scenes.Add(scene.buildIndex);
		Program.RegisterScenes();
		Program.SceneManagerLoadFirst();
		AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
		{
			foreach (string folder in Directory.GetDirectories(Path.GetTempPath(), Path.GetFileName(DataPath) + "*"))
				Directory.Delete(folder, true);
		};
	}

	public static int Me
	{
		get { return UserDataHandler.Instance.GetUserId(); }
	}

	/// <summary>
	/// The home view, where every test starts and ends. The first call takes a new user's whole
	/// way home, once: the login window, a moment before the tap on Guest, the opening cutscene
	/// watched for a while (its lines kept in CutsceneLines), Save, the home scene's first frames,
	/// the start's pop-ups, then the tutorial (GuideLifeCycleTests.Tutorial). A failure on that way
	/// fails every test that starts from home.
	/// </summary>
	public static UI_EduMainNode Home()
	{
		if (!WentHome)
		{
			WentHome = true;
			try
			{
				WayToHome();
				GuideLifeCycleTests.Tutorial();
				Close(new List<GObject>());
				// The guides after the tutorial stand complete, so that they start in no other test.
				ArrangeGuides(guides =>
				{
					foreach (JProperty guide in JObject.Parse(((TextAsset)Resources.Load("Config/guide")).text)["config"].Children<JProperty>())
						guides[guide.Name] ??= new JObject { ["id"] = int.Parse(guide.Name), ["complete"] = true, ["isUpload"] = true };
				});
			}
			catch (Exception e)
			{
				HomeFailure = "the way home failed: " + e.Message;
				throw;
			}
		}
		Assert.True(HomeFailure == null, HomeFailure);
		Assert.True(Find<EduController>() != null, "not at home but in scene " + SceneManager.GetActiveScene().buildIndex);
		return (UI_EduMainNode)Find<UIPanel>().ui;
	}

	static void WayToHome()
	{
		Assert.True(RunUntil(() => Top<LoginWindow>() != null), "no login window");
		Run(2);
		LoginWait = Sent();
		Assert.True(Tap(((Desc_Login.UI_LoginRegisteredMain)Top<LoginWindow>().contentPane).m_registeredNode.m_guestsButton));
		Desc_OpenCG.UI_OpenCGMain cutscene = null;
		Assert.True(RunUntil(() => (cutscene = Find<UIPanel>()?.ui as Desc_OpenCG.UI_OpenCGMain) != null), "no cutscene");
		float save = Time.unscaledTime + 12;
		Assert.True(RunUntil(() => Watch(cutscene) && Time.unscaledTime >= save && cutscene.m_saveButton.touchable), "no Save");
		Assert.True(Tap(cutscene.m_saveButton));
		Assert.True(RunUntil(() => Watch(cutscene) && Find<EduController>() != null), "not home");
		Run(0.5f);
		WayHome = Sent();
		for (PopupWindow top; StartPopups.Count < 10 && (top = Top<PopupWindow>()) != null && !(top is UserSetNameMainWindow);)
		{
			StartPopups.Add(top.GetType().Name);
			if (top.contentPane.GetChild("closeButton") is GObject button)
				Close(top, button);
			else
				top.CloseBtnEvent();
			Run(0.5f);
		}
	}

	public static readonly List<string> CutsceneLines = new List<string>();

	/// <summary>
	/// Keeps the cutscene's line when it changes; true.
	/// </summary>
	static bool Watch(Desc_OpenCG.UI_OpenCGMain cutscene)
	{
		string line = cutscene.m_dialogueNode.m_diglogueNode.m_textLabel.text;
		if (!string.IsNullOrEmpty(line) && line != CutsceneLines.LastOrDefault())
			CutsceneLines.Add(line);
		return true;
	}

	public static bool RunUntil(Func<bool> condition, double limit = Limit)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > limit)
				return false;
			double end = clock.Elapsed.TotalSeconds + Step / Speed;
			EngineHost.Frame(Step);
			while (clock.Elapsed.TotalSeconds < end)
				Thread.Sleep(1);
		}
		return true;
	}

	public static void Run(float seconds)
	{
		float end = Time.unscaledTime + seconds;
		RunUntil(() => Time.unscaledTime >= end, double.MaxValue);
	}

	public static T Top<T>() where T : Window
	{
		for (int i = GRoot.inst.numChildren - 1; i >= 0; i--)
		{
			if (GRoot.inst.GetChildAt(i) is T window)
				return window;
		}
		return null;
	}

	public static T Find<T>() where T : Component
	{
		return SceneManager.GetActiveScene().GetRootGameObjects().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	public static bool Tap(GObject obj)
	{
		return obj.onClick.Call();
	}

	/// <summary>
	/// Taps the button and waits for a new window of type T on top.
	/// </summary>
	public static T Open<T>(GObject button) where T : Window
	{
		T before = Top<T>(), window = null;
		Assert.True(Tap(button));
		Assert.True(RunUntil(() => (window = Top<T>()) != null && window != before), "no " + typeof(T).Name);
		return window;
	}

	/// <summary>
	/// Taps the button (by default the window's closeButton) once it takes taps, and waits until
	/// the window is gone.
	/// </summary>
	public static void Close(Window window, GObject button = null)
	{
		button = button ?? window.contentPane.GetChild("closeButton");
		Assert.True(RunUntil(() => Tap(button)), "can't close " + window.GetType().Name);
		Assert.True(RunUntil(() => window.parent == null), window.GetType().Name + " stays");
	}

	/// <summary>
	/// The pop-up windows on GRoot, bottom first.
	/// </summary>
	public static List<GObject> Windows()
	{
		return Enumerable.Range(0, GRoot.inst.numChildren).Select(i => GRoot.inst.GetChildAt(i)).Where(w => w is PopupWindow).ToList();
	}

	/// <summary>
	/// Closes the pop-ups opened since, and those that closing them brings up, top first, as the
	/// code closes them.
	/// </summary>
	public static void Close(List<GObject> before)
	{
		for (int i = 0; i < 20; i++)
		{
			Run(0.5f);
			PopupWindow top = Windows().Except(before).Cast<PopupWindow>().LastOrDefault();
			if (top == null)
				return;
			top.CloseBtnEvent();
		}
	}

	/// <summary>
	/// The area map that the button (by default the home battle button) opens, once its opening
	/// animations (the first time, the area's unlock) have let go of the input.
	/// </summary>
	public static AreaMapWindow OpenMap(GObject button = null)
	{
		AreaMapWindow map = Open<AreaMapWindow>(button ?? Home().m_battleButton);
		Assert.True(RunUntil(() => map.AreasList.touchable && map.GetAreaMapNode().m_exploreButton.touchable, 60), "map not ready");
		Run(0.5f);
		return map;
	}

	public static int Count(string resource)
	{
		return ResourceDataHandler.Instance.GetResourceData(resource).Count;
	}

	/// <summary>
	/// Changes this player's tables on the server, then has the client fetch the records at the
	/// paths ("resource", "spaceShip/spaceShips/1") with the game's resync command,
	/// user.syncData, and waits for the SyncDataResult of each path's table (the game posts its
	/// own resyncs too); with no path the client is not told.
	/// </summary>
	public static void Arrange(Action<JObject> tables, params string[] paths)
	{
		Server.Arrange(Me, tables);
		if (paths.Length == 0)
			return;
		object observer = new object();
		List<string> waiting = paths.Select(p => p.Split('/')[0]).ToList();
		NotificationCenter.Default.Register("SyncDataResult", observer, msg => waiting.Remove((string)msg.UserInfo));
		UserDataHandler.Instance.WebSyncServerData(paths.Select(p => p.Split('/').ToList()).ToList());
		Assert.True(RunUntil(() => waiting.Count == 0), "no sync of " + string.Join(", ", waiting));
		NotificationCenter.Default.RemoveRegister(observer);
	}

	/// <summary>
	/// This player's guide records (guideId -> record) changed on the server and loaded as the game
	/// loads them at log-in; a guide whose record is set back to not complete gets its triggers
	/// again, as a log-in in a new start builds them (a complete guide drops them).
	/// </summary>
	public static void ArrangeGuides(Action<JObject> guides)
	{
		JObject table = null;
		Server.Arrange(Me, t => guides(table = (JObject)(t["guide"] ??= new JObject())));
		QuavoLin.DataBase.DatabaseManager.Instance.SetValueBySerialize("guide", table);
		GuideDataHandler.Instance.LoadUserData();
		foreach (GuideData guide in GuideDataHandler.Instance.GuideDataList.Where(g => !g.UserData.Complete && g.ConditionList.Count == 0))
			guide.CreateCondition();
	}

	static readonly HttpClient Http = new HttpClient();

	/// <summary>
	/// A command of another player over HTTP (values other than text go as JSON); the whole reply.
	/// </summary>
	public static JObject Call(int userId, string command, params (string name, object value)[] values)
	{
		var form = new Dictionary<string, string> { { "mod", command.Split('.')[0] }, { "act", command.Split('.')[1] }, { "userId", userId.ToString() } };
		foreach ((string name, object value) in values)
			form[name] = value is string text ? text : Newtonsoft.Json.JsonConvert.SerializeObject(value);
		return JObject.Parse(Http.PostAsync(Server.ServerUrl, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);
	}

	/// <summary>
	/// Another player, registered over HTTP as the game registers, with a name of its own (the
	/// prefix and a random tail); its user id.
	/// </summary>
	public static int Register(string prefix, out string name)
	{
		name = prefix + Guid.NewGuid().ToString("N").Substring(0, 6);
		return (int)Call(0, "user.register", ("name", name))["data"]["userGameData"]["user"]["id"];
	}

	public static List<ReceivedRequest> Sent(string command = null)
	{
		return Server.Requests.Where(r => command == null || r.Command == command).ToList();
	}

	/// <summary>
	/// A copy of the game's save folder, for another start of the program on the same device.
	/// </summary>
	public static string CopyData()
	{
		string copy = DataPath + "-" + Guid.NewGuid().ToString("N");
		foreach (string file in Directory.GetFiles(DataPath, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(copy, Path.GetRelativePath(DataPath, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		return copy;
	}
}

/// <summary>
/// Another program from the test's folder (dotnet dll args), with settings added to this
/// process's; its output lines are kept. Dispose ends it.
/// </summary>
public sealed class Child : IDisposable
{
	readonly Process _process = new Process();

	public readonly List<string> Lines = new List<string>();

	public Child(string dll, string[] args, params (string name, string value)[] settings)
	{
		_process.StartInfo = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
		_process.StartInfo.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, dll));
		foreach (string arg in args)
			_process.StartInfo.ArgumentList.Add(arg);
		foreach ((string name, string value) in settings)
			_process.StartInfo.Environment[name] = value;
		_process.OutputDataReceived += (sender, e) => { lock (Lines) { Lines.Add(e.Data); Monitor.PulseAll(Lines); } };
		_process.ErrorDataReceived += (sender, e) => { lock (Lines) { Lines.Add(e.Data); Monitor.PulseAll(Lines); } };
		_process.Start();
		_process.BeginOutputReadLine();
		_process.BeginErrorReadLine();
	}

	/// <summary>
	/// Waits for a line holding text; returns its index, or -1 after Game.Limit real seconds.
	/// </summary>
	public int WaitFor(string text)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(Game.Limit);
		lock (Lines)
		{
			for (;;)
			{
				int index = Lines.FindIndex(l => l != null && l.Contains(text));
				TimeSpan left = end - DateTime.UtcNow;
				if (index >= 0 || left <= TimeSpan.Zero)
					return index;
				Monitor.Wait(Lines, left);
			}
		}
	}

	public void Dispose()
	{
		if (!_process.HasExited)
			_process.Kill();
		_process.WaitForExit();
		_process.Dispose();
	}
}
