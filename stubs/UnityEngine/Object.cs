// Stands in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// ScriptableObject), with the destroyed-object null test and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	/// <summary>
	/// Base of every engine object. A destroyed object compares equal to null, as in the engine.
	/// </summary>
	public class Object
	{
		private static int s_NextInstanceID;

		private readonly int m_InstanceID = --s_NextInstanceID;

		internal string m_Name = "";

		internal bool m_Destroyed;

		/// <summary>
		/// Reading or setting the name of a destroyed object still works in this stub, where Unity
		/// throws MissingReferenceException.
		/// </summary>
		public string name
		{
			get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set
			{
				if (this is Component c && c.m_GameObject != null)
				{
					c.m_GameObject.m_Name = value;
				}
				else
				{
					m_Name = value;
				}
			}
		}

		public HideFlags hideFlags { get; set; }

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return CompareBaseObjects(this, (Object)other);
		}

		private static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lhsNull = (object)lhs == null || lhs.m_Destroyed;
			bool rhsNull = (object)rhs == null || rhs.m_Destroyed;
			if (lhsNull || rhsNull)
			{
				return lhsNull && rhsNull;
			}
			return ReferenceEquals(lhs, rhs);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return !CompareBaseObjects(exists, null);
		}

		/// <summary>
		/// The object goes at the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed)
			{
				return;
			}
			EngineHost.ScheduleDestroy(obj);
		}

		/// <summary>
		/// There is no allowDestroyingAssets flag and no asset check here, while Unity refuses to
		/// destroy an asset unless that flag is passed as true.
		/// </summary>
		public static void DestroyImmediate(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed)
			{
				return;
			}
			EngineHost.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component component)
			{
				go = component.gameObject;
			}
			if (go == null)
			{
				return;
			}
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_SceneHandle = SceneManager.DontDestroyOnLoadHandle;
		}

		/// <summary>
		/// Only the one-argument form exists here, while Unity also has overloads that take a
		/// parent, or a position and rotation.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)InstantiateCore(original);
		}

		/// <summary>
		/// Makes a copy as the engine does: a GameObject is copied with its children and
		/// components (the values the engine would save, references inside the copied tree
		/// pointing into the copy), then woken if active; any other object is copied field by field.
		/// </summary>
		private static Object InstantiateCore(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceObject = original as GameObject;
			if ((object)sourceObject == null && original is Component sourceComponent)
			{
				sourceObject = sourceComponent.gameObject;
			}
			if ((object)sourceObject == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(sourceObject, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopySerializedFields(pair.Key, pair.Value, map);
				}
			}
			root.name = sourceObject.name + "(Clone)";
			root.m_ActiveSelf = sourceObject.m_ActiveSelf;
			if (root.activeInHierarchy)
			{
				EngineHost.Activate(root);
			}
			return map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.hideFlags = source.hideFlags;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.m_Components)
			{
				if (!(component is Transform) && !component.m_Destroyed)
				{
					map[component] = copy.AddComponentCore(component.GetType(), false);
				}
			}
			foreach (Transform child in source.transform.m_Children.ToArray())
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
				childCopy.m_ActiveSelf = child.gameObject.m_ActiveSelf;
			}
			return copy;
		}

		/// <summary>
		/// A copy of an asset object (material, texture, mesh, ...): all its fields.
		/// </summary>
		internal virtual Object CloneAsset()
		{
			Type type = GetType();
			Object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? (Object)Activator.CreateInstance(type, true)
				: (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			CopySerializedFields(this, copy, new Dictionary<Object, Object> { { this, copy } });
			return copy;
		}

		/// <summary>
		/// Copies what the engine saves of an object: every field of an engine type; of a script,
		/// the public and [SerializeField] fields of saveable types.
		/// </summary>
		internal static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type type = source.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				if (type == typeof(Behaviour))
				{
					((Behaviour)target).m_Enabled = ((Behaviour)source).m_Enabled;
					continue;
				}
				if (type == typeof(Component) || type == typeof(MonoBehaviour) || type == typeof(Transform))
				{
					continue;
				}
				bool engineType = type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
				foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (field.IsNotSerialized || (!engineType && (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))))
					{
						continue;
					}
					object value;
					if (CopyValue(field.GetValue(source), field.FieldType, map, engineType, out value))
					{
						field.SetValue(target, value);
					}
				}
			}
		}

		private static bool CopyValue(object value, Type declared, Dictionary<Object, Object> map, bool engineType, out object result)
		{
			result = value;
			if (value == null || value is string || declared.IsValueType)
			{
				return true;
			}
			if (value is Object unityObject)
			{
				Object mapped;
				if (map.TryGetValue(unityObject, out mapped))
				{
					result = mapped;
				}
				return true;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object element;
					CopyValue(array.GetValue(i), array.GetType().GetElementType(), map, engineType, out element);
					copy.SetValue(element, i);
				}
				result = copy;
				return true;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
				{
					object element;
					CopyValue(item, type.GetGenericArguments()[0], map, engineType, out element);
					copy.Add(element);
				}
				result = copy;
				return true;
			}
			// Nested [Serializable] objects are copied by recursion with no depth limit, while
			// Unity stops serializing at ten levels of nesting.
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(type);
				CopySerializedFields(value, copy, map);
				result = copy;
				return true;
			}
			// Engine types keep other references as they are; scripts keep what their
			// constructor made, as the engine saves no such field.
			return engineType;
		}
	}

	/// <summary>
	/// A thing in a scene: a name, a layer, active state, a Transform and components.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();

		internal bool m_ActiveSelf = true;

		/// <summary>
		/// Set on a prefab stand-in that Resources hands out: it is in no scene and never wakes.
		/// </summary>
		internal bool m_IsAsset;

		/// <summary>
		/// The scene of a root object (children are in the scene of their root).
		/// </summary>
		internal int m_SceneHandle;

		private Transform m_Transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool active)
		{
			m_Name = name;
			m_ActiveSelf = active;
			m_IsAsset = EngineHost.s_CreatingAsset;
			m_SceneHandle = m_IsAsset ? 0 : SceneManager.HandleForNewObject;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!m_IsAsset)
			{
				EngineHost.s_GameObjects.Add(this);
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public int layer { get; set; }

		public string tag { get; set; } = "Untagged";

		public bool activeInHierarchy
		{
			get
			{
				if (m_IsAsset || m_Destroyed || !m_ActiveSelf)
				{
					return false;
				}
				Transform parent = m_Transform.m_Parent;
				return parent == null || parent.m_GameObject.activeInHierarchy;
			}
		}

		public Scene scene
		{
			get
			{
				Transform root = m_Transform;
				while (root.m_Parent != null)
				{
					root = root.m_Parent;
				}
				return SceneManager.SceneForHandle(root.m_GameObject.m_SceneHandle);
			}
		}

		/// <summary>
		/// A destroyed object returns quietly here, where Unity throws MissingReferenceException.
		/// </summary>
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			bool isActive = activeInHierarchy;
			if (!wasActive && isActive)
			{
				EngineHost.Activate(this);
			}
			else if (wasActive && !isActive)
			{
				EngineHost.Deactivate(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType);
				return null;
			}
			return AddComponentCore(componentType, true);
		}

		/// <summary>
		/// Adds the component (and the components it requires); on an active object a script is
		/// woken at once (Awake, then OnEnable), on an inactive one when it is first activated.
		/// </summary>
		internal Component AddComponentCore(Type componentType, bool wake)
		{
			// Only each attribute's first type (m_Type0) is added here, while Unity's
			// RequireComponent can name up to three types and adds each of them.
			foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
			{
				if (GetComponent(require.m_Type0) == null)
				{
					AddComponentCore(require.m_Type0, wake);
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.m_GameObject = this;
			m_Components.Add(component);
			EngineHost.RegisterComponent(component);
			if (wake && component is MonoBehaviour behaviour && activeInHierarchy)
			{
				EngineHost.Wake(behaviour);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in m_Components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in m_Components)
			{
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> results = new List<T>();
			GetComponents(results);
			return results.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component component in m_Components)
			{
				if (component is T found)
				{
					results.Add(found);
				}
			}
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return default(T);
			}
			T found = GetComponent<T>();
			if (found != null)
			{
				return found;
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				found = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> results = new List<T>();
			CollectInChildren(results, includeInactive);
			return results.ToArray();
		}

		private void CollectInChildren<T>(List<T> results, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component component in m_Components)
			{
				if (component is T found)
				{
					results.Add(found);
				}
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				child.m_GameObject.CollectInChildren(results, includeInactive);
			}
		}

		/// <summary>
		/// Components on inactive objects are found too here, while Unity's GetComponentInParent
		/// returns only components on active GameObjects unless asked to include inactive ones.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				T found = t.m_GameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		/// <summary>
		/// The first active object of that name, or a path "root/child/...".
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in EngineHost.LiveGameObjects())
			{
				if (go.m_Name != path[0] || !go.activeInHierarchy || (path.Length > 1 && go.transform.parent != null))
				{
					continue;
				}
				if (path.Length == 1)
				{
					return go;
				}
				Transform found = go.transform.Find(name.Substring(path[0].Length + 1));
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// A part of a GameObject.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return m_GameObject.GetComponentInChildren<T>(includeInactive);
		}
	}

	/// <summary>
	/// A component that can be switched on and off.
	/// </summary>
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				if (this is MonoBehaviour behaviour)
				{
					EngineHost.EnabledChanged(behaviour);
				}
			}
		}
	}

	/// <summary>
	/// A data object that lives outside scenes.
	/// </summary>
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineHost.SendMessage(instance, "Awake");
			EngineHost.SendMessage(instance, "OnEnable");
			return instance;
		}
	}
}
