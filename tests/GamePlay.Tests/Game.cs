// The test harness: one game for the whole test assembly, joined as the Player joins it. Its first
// use starts the server stand-in in this process on a free port, points GAME_SERVER_URL at it and
// PERSISTENT_DATA_PATH at a fresh temp folder, registers the Player's scenes and loads scene 0.
// A test then drives frames and looks:
//   Game.Home()               a new user's way to the home screen, done once (it keeps LoginWait,
//                             CutsceneLines)
//   Game.RunUntil(() => ..)   frames until the condition holds (false after Limit real seconds)
//   Game.Run(seconds)         frames for that much game time
//   Game.Top<T>()             the top window of type T on GRoot, or null
//   Game.Find<T>()            the first T on a root object of the active scene, or null
//   Game.Tap(obj)             a tap (false when a tap can't reach obj)
//   Game.Sent(command)        the requests the server received, in order, e.g. Sent("user.login")
//   Game.Scenes               the build indexes of the scenes loaded, in order
//   new Child(dll, ..)        another program (Player.dll, GameServer.dll) and its output lines
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using FairyGUI;
using GameServer;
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
	/// The requests sent while the login window waited for its tap.
	/// </summary>
	public static List<ReceivedRequest> LoginWait;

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

	/// <summary>
	/// A new user's way home, once: the login window, a moment before the tap on Guest, the
	/// opening cutscene watched for a while (its lines kept in CutsceneLines), Save, then the home
	/// scene's first frames.
	/// </summary>
	public static void Home()
	{
		if (LoginWait != null)
			return;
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
