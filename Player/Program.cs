using System;
using System.Diagnostics;
using System.Threading;
using FairyGUI;
using GamePlay;
using UnityEngine;

/// <summary>
/// The start: does the engine host's part and no more. It says what each scene holds (build
/// index, root objects, their MonoBehaviours, a UIPanel's package and component), loads scene 0
/// and runs frames until it is stopped, or for the frames or seconds given on the command line
/// (--frames N, --seconds S). With --guest it also stands in for a new user's finger: it taps
/// Guest once the login window shows, and Save once the opening cutscene offers it.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		long frames = long.MaxValue;
		double seconds = double.MaxValue;
		bool guest = Array.IndexOf(args, "--guest") >= 0;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--frames") frames = long.Parse(args[i + 1]);
			if (args[i] == "--seconds") seconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
		}

		RegisterScenes();
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[Player] scene " + scene.buildIndex + " " + scene.name);
		SceneManagerLoadFirst();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		for (long frame = 0; frame < frames && clock.Elapsed.TotalSeconds < seconds; frame++)
		{
			double now = clock.Elapsed.TotalSeconds;
			EngineHost.Frame((float)Math.Min(now - last, 0.1));
			last = now;
			if (guest)
			{
				LoginWindow login = GRoot.inst.GetTopWindow() as LoginWindow;
				TapOnce(login == null ? null : ((Desc_Login.UI_LoginRegisteredMain)login.contentPane).m_registeredNode.m_guestsButton);
				UIPanel cutscene = GameObject.Find("OpenCGController")?.GetComponent<UIPanel>();
				TapOnce(cutscene == null ? null : ((Desc_OpenCG.UI_OpenCGMain)cutscene.ui).m_saveButton);
			}
			Thread.Sleep(15);
		}
		return 0;
	}

	private static GObject s_Tapped;

	/// <summary>
	/// A tap on the button, when a tap can reach it (shown and touchable), once.
	/// </summary>
	private static void TapOnce(GObject button)
	{
		if (button != null && button != s_Tapped && button.onClick.Call())
		{
			Console.WriteLine("[Player] taps " + button.name);
			s_Tapped = button;
		}
	}

	/// <summary>
	/// The scene table of the build, by build index (SceneManagerName agrees with it).
	/// </summary>
	public static void RegisterScenes()
	{
		EngineHost.RegisterScene(0, "Loading", () => Root("LoadController", typeof(UIPanel), "AppLoading", "LoadingNode", typeof(LoadController)));
		EngineHost.RegisterScene(1, "EduMain", () => Root("EduController", typeof(EduController), typeof(UIPanel), "Desc_EduMain", "EduMainNode"));
		EngineHost.RegisterScene(2, "Game", () =>
		{
			Root("GamePlayMain", typeof(GamePlayMain));
			Root("BattleController", typeof(BattleController));
			Root("UIPanel", typeof(UIPanel), "AttackUI", "Node");
		});
		EngineHost.RegisterScene(3, "OpenCG", () => Root("OpenCGController", typeof(OpenCGController), typeof(UIPanel), "Desc_OpenCG", "OpenCGMain"));
		EngineHost.RegisterScene(4, "GameOver", () => Root("GameOverController", typeof(GameOverController)));
		EngineHost.RegisterScene(5, "Transition", () => Root("TransitionController", typeof(TransitionController)));
	}

	public static void SceneManagerLoadFirst()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
	}

	/// <summary>
	/// One root object of a scene: its components in the order the scene lists them, a UIPanel
	/// given its package and component as the scene sets them, then woken as the engine wakes a
	/// loaded scene.
	/// </summary>
	private static GameObject Root(string name, params object[] parts)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		for (int i = 0; i < parts.Length; i++)
		{
			Component component = go.AddComponent((Type)parts[i]);
			if (component is UIPanel panel)
			{
				panel.packageName = (string)parts[++i];
				panel.componentName = (string)parts[++i];
			}
		}
		go.SetActive(true);
		return go;
	}
}
