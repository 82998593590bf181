// Stands in for the Unity engine: MonoBehaviour, the script base class (its messages are found
// by name by EngineHost) and its coroutine calls.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Awake has run.
		/// </summary>
		internal bool m_Awoken;

		/// <summary>
		/// OnEnable has run and OnDisable not since.
		/// </summary>
		internal bool m_EnableCalled;

		/// <summary>
		/// Start has run.
		/// </summary>
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutineCore(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = EngineHost.FindMethod(GetType(), methodName, 0);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			return StartCoroutineCore(routine, methodName);
		}

		private Coroutine StartCoroutineCore(IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine, methodName);
			EngineHost.s_Coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine coroutine in EngineHost.s_Coroutines.ToArray())
			{
				if (coroutine.m_Owner == this && coroutine.m_Routine == routine && coroutine.m_Parent == null)
				{
					coroutine.Stop();
				}
			}
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in EngineHost.s_Coroutines.ToArray())
			{
				if (coroutine.m_Owner == this && coroutine.m_MethodName == methodName)
				{
					coroutine.Stop();
				}
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_Owner == this)
			{
				routine.Stop();
			}
		}
	}
}
