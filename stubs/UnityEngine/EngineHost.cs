// Stands in for the Unity engine: the player loop (EngineHost, driven by the host program),
// the script life cycle and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// The host's handle on the engine: the scene table, one frame at a time, pause and resume.
	/// A frame runs, in the engine's order: OnApplicationPause (if Pause was called), the jobs
	/// asked for last frame (scene loads, async loads), Start, FixedUpdate with the 2D physics
	/// step and its trigger/collision messages (once per Time.fixedDeltaTime of scaled time),
	/// Start of what those made, Update, coroutines, LateUpdate, the Destroy calls of the frame,
	/// OnRenderObject, coroutines waiting for the end of the frame.
	/// </summary>
	public static class EngineHost
	{
		internal static bool s_CreatingAsset;

		internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();

		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

		private static readonly List<Object> s_PendingDestroy = new List<Object>();

		private static List<Action> s_Jobs = new List<Action>();

		private static bool? s_PendingPause;

		private static float s_FixedAccumulator;

		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>
		/// Adds a scene to the build: populate makes its root objects when it loads.
		/// </summary>
		public static void RegisterScene(int buildIndex, string name, Action populate)
		{
			SceneManager.Register(buildIndex, name, populate);
		}

		/// <summary>
		/// Runs one frame; time goes on by deltaTime (scaled by Time.timeScale).
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.s_FrameCount++;
			Time.s_UnscaledDeltaTime = deltaTime;
			Time.s_UnscaledTime += deltaTime;
			Time.s_DeltaTime = deltaTime * Time.timeScale;
			Time.s_Time += Time.s_DeltaTime;

			if (s_PendingPause.HasValue)
			{
				bool paused = s_PendingPause.Value;
				s_PendingPause = null;
				foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
				{
					if (behaviour.m_Awoken && !behaviour.m_Destroyed && behaviour.m_GameObject.activeInHierarchy)
					{
						SendMessage(behaviour, "OnApplicationPause", paused);
					}
				}
			}

			List<Action> jobs = s_Jobs;
			s_Jobs = new List<Action>();
			foreach (Action job in jobs)
			{
				try
				{
					job();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}

			RunStarts();
			s_FixedAccumulator += Time.s_DeltaTime;
			while (Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixedStep = true;
				CallAll("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Time.s_InFixedStep = false;
			}
			RunStarts();
			CallAll("Update");
			foreach (Coroutine coroutine in s_Coroutines.ToArray())
			{
				coroutine.Resume();
			}
			CallAll("LateUpdate");
			for (int i = 0; i < s_PendingDestroy.Count; i++)
			{
				DestroyNow(s_PendingDestroy[i]);
			}
			s_PendingDestroy.Clear();
			CallAll("OnRenderObject");
			foreach (Coroutine coroutine in s_Coroutines.ToArray())
			{
				coroutine.ResumeAtEndOfFrame();
			}
			s_Coroutines.RemoveAll(c => c.m_Done || c.m_Owner.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_GameObjects.RemoveAll(g => g.m_Destroyed);
		}

		/// <summary>
		/// The application goes to the background (true) or comes back (false):
		/// OnApplicationPause reaches every live script at the start of the next frame.
		/// </summary>
		public static void Pause(bool paused)
		{
			s_PendingPause = paused;
		}

		/// <summary>
		/// Runs job at the start of the next frame.
		/// </summary>
		internal static void NextFrame(Action job)
		{
			s_Jobs.Add(job);
		}

		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (!go.m_Destroyed)
				{
					yield return go;
				}
			}
		}

		/// <summary>
		/// Start, before the first Update, of each enabled script on an active object (the engine
		/// also tells each starting script that the application is not paused).
		/// </summary>
		private static void RunStarts()
		{
			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (!behaviour.m_Started && behaviour.m_EnableCalled && !behaviour.m_Destroyed)
				{
					behaviour.m_Started = true;
					SendMessage(behaviour, "OnApplicationPause", false);
					SendMessage(behaviour, "Start");
				}
			}
		}

		private static void CallAll(string message)
		{
			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (behaviour.m_Started && behaviour.m_EnableCalled && !behaviour.m_Destroyed)
				{
					SendMessage(behaviour, message);
				}
			}
		}

		internal static void RegisterComponent(Component component)
		{
			if (component is MonoBehaviour behaviour)
			{
				if (!component.m_GameObject.m_IsAsset)
				{
					s_Behaviours.Add(behaviour);
				}
			}
			else if (component is Collider2D collider)
			{
				Physics2D.s_Colliders.Add(collider);
			}
			else if (component is Rigidbody2D body)
			{
				Physics2D.s_Bodies.Add(body);
			}
		}

		/// <summary>
		/// Awake (once), then OnEnable if the script is enabled, on an active object.
		/// </summary>
		internal static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.m_Awoken)
			{
				behaviour.m_Awoken = true;
				SendMessage(behaviour, "Awake");
			}
			if (behaviour.m_Enabled && !behaviour.m_EnableCalled && !behaviour.m_Destroyed && behaviour.m_GameObject.activeInHierarchy)
			{
				behaviour.m_EnableCalled = true;
				SendMessage(behaviour, "OnEnable");
			}
		}

		/// <summary>
		/// The object has become active in the hierarchy: wakes its scripts and those of its
		/// active children.
		/// </summary>
		internal static void Activate(GameObject go)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					return;
				}
				if (component is MonoBehaviour behaviour && !behaviour.m_Destroyed)
				{
					Wake(behaviour);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf && go.activeInHierarchy)
				{
					Activate(child.m_GameObject);
				}
			}
		}

		/// <summary>
		/// The object is no longer active in the hierarchy: OnDisable, and its coroutines stop.
		/// </summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				if (component is MonoBehaviour behaviour)
				{
					StopCoroutines(behaviour);
					if (behaviour.m_EnableCalled)
					{
						behaviour.m_EnableCalled = false;
						SendMessage(behaviour, "OnDisable");
					}
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf)
				{
					Deactivate(child.m_GameObject);
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour behaviour)
		{
			if (behaviour.m_Enabled)
			{
				if (behaviour.m_Awoken && !behaviour.m_EnableCalled && behaviour.m_GameObject.activeInHierarchy)
				{
					behaviour.m_EnableCalled = true;
					SendMessage(behaviour, "OnEnable");
				}
			}
			else if (behaviour.m_EnableCalled)
			{
				behaviour.m_EnableCalled = false;
				SendMessage(behaviour, "OnDisable");
			}
		}

		internal static void StopCoroutines(MonoBehaviour behaviour)
		{
			foreach (Coroutine coroutine in s_Coroutines)
			{
				if (coroutine.m_Owner == behaviour)
				{
					coroutine.Stop();
				}
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			s_PendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
				{
					Deactivate(go);
				}
				DestroyTree(go);
				Transform parent = go.transform.m_Parent;
				if (parent != null)
				{
					parent.m_Children.Remove(go.transform);
				}
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour behaviour)
				{
					if (behaviour.m_EnableCalled)
					{
						behaviour.m_EnableCalled = false;
						SendMessage(behaviour, "OnDisable");
					}
					StopCoroutines(behaviour);
					if (behaviour.m_Awoken)
					{
						SendMessage(behaviour, "OnDestroy");
					}
				}
				if (component is Collider2D collider)
				{
					Physics2D.EndContacts(collider);
				}
				component.m_Destroyed = true;
				component.m_GameObject.m_Components.Remove(component);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				if (component is MonoBehaviour behaviour)
				{
					StopCoroutines(behaviour);
					if (behaviour.m_Awoken && !behaviour.m_Destroyed)
					{
						SendMessage(behaviour, "OnDestroy");
					}
				}
				component.m_Destroyed = true;
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				DestroyTree(child.m_GameObject);
			}
			go.m_Destroyed = true;
		}

		/// <summary>
		/// The engine's lookup of a message or coroutine method by name: any visibility, the
		/// most derived declaration, with argCount parameters (or none).
		/// </summary>
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			MethodInfo found;
			if (s_Methods.TryGetValue((type, name, argCount), out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (method.Name == name && !method.IsGenericMethodDefinition)
					{
						int count = method.GetParameters().Length;
						if (count == argCount)
						{
							found = method;
							break;
						}
						if (count == 0 && found == null)
						{
							found = method;
						}
					}
				}
			}
			s_Methods[(type, name, argCount)] = found;
			return found;
		}

		internal static void SendMessage(object target, string name)
		{
			Call(target, FindMethod(target.GetType(), name, 0), null);
		}

		internal static void SendMessage(object target, string name, object argument)
		{
			Call(target, FindMethod(target.GetType(), name, 1), argument);
		}

		/// <summary>
		/// Calls a message; an exception is logged and the frame goes on; a message written as a
		/// coroutine is started as one.
		/// </summary>
		private static void Call(object target, MethodInfo method, object argument)
		{
			if (method == null)
			{
				return;
			}
			object result;
			try
			{
				object[] args = method.GetParameters().Length == 0 ? null : new object[] { argument };
				result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return;
			}
			if (result is IEnumerator routine && target is MonoBehaviour behaviour && behaviour.m_GameObject.activeInHierarchy)
			{
				behaviour.StartCoroutine(routine);
			}
		}
	}

	/// <summary>
	/// Frame time: the sum of the deltas the host passes to EngineHost.Frame.
	/// </summary>
	public class Time
	{
		internal static float s_Time;

		internal static float s_DeltaTime;

		internal static float s_UnscaledTime;

		internal static float s_UnscaledDeltaTime;

		internal static float s_FixedTime;

		internal static int s_FrameCount;

		internal static bool s_InFixedStep;

		private static readonly Stopwatch s_Clock = Stopwatch.StartNew();

		/// <summary>
		/// Scaled time at the start of this frame (in FixedUpdate: of this fixed step).
		/// </summary>
		public static float time
		{
			get { return s_InFixedStep ? s_FixedTime : s_Time; }
		}

		/// <summary>
		/// Scaled seconds of the last frame (in FixedUpdate: fixedDeltaTime).
		/// </summary>
		public static float deltaTime
		{
			get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
		}

		public static float unscaledTime
		{
			get { return s_UnscaledTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		public static float fixedTime
		{
			get { return s_FixedTime; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale { get; set; } = 1f;

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		/// <summary>
		/// Real seconds since the start of the program.
		/// </summary>
		public static float realtimeSinceStartup
		{
			get { return (float)s_Clock.Elapsed.TotalSeconds; }
		}
	}
}
