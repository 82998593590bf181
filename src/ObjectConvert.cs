using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Conversions of the loosely typed values that JsonParse and the configs hand around: numbers
/// come as int, long or float, lists as List&lt;object&gt;, objects as Dictionary&lt;string, object&gt;.
/// A null or unconvertible value gives the default.
/// </summary>
public static class ObjectConvert{
	
	public static Dictionary<string, object> toDictionary(this object obj, Dictionary<string, object> defaultValue = null){
		Dictionary<string, object> dict = obj as Dictionary<string, object>;
		return dict != null ? dict : defaultValue;
	}
	
	public static Dictionary<K, V> toDictionary<K, V>(this object obj, Dictionary<K, V> defaultValue){
		Dictionary<K, V> dict = obj as Dictionary<K, V>;
		return dict != null ? dict : defaultValue;
	}
	
	/// <summary>
	/// Another kind of list is copied into a new List&lt;object&gt;, so only a List&lt;object&gt; is
	/// handed back as the same instance.
	/// </summary>
	public static List<object> toList(this object obj, List<object> defaultValue = null){
		if (obj == null) {
			return defaultValue;
		}
		List<object> list = obj as List<object>;
		if (list != null) {
			return list;
		}
		IList other = obj as IList;
		if (other == null) {
			return defaultValue;
		}
		list = new List<object> (other.Count);
		foreach (object item in other) {
			list.Add (item);
		}
		return list;
	}
	
	public static List<T> toList<T>(this object obj, List<T> defaultValue = null){
		if (obj == null) {
			return defaultValue;
		}
		List<T> list = obj as List<T>;
		if (list != null) {
			return list;
		}
		IList other = obj as IList;
		if (other == null) {
			return defaultValue;
		}
		list = new List<T> (other.Count);
		foreach (object item in other) {
			list.Add (convertTo<T> (item));
		}
		return list;
	}
	
	/// <summary>
	/// A single value becomes a list of one, so a config entry may hold one value or a list.
	/// </summary>
	public static List<object> toObjectList(this object obj, List<object> defaultValue = null){
		if (obj == null) {
			return defaultValue;
		}
		List<object> list = obj.toList ();
		if (list != null) {
			return list;
		}
		return new List<object> { obj };
	}
	
	public static string toString(this object obj, string defaultValue = null){
		if (obj == null) {
			return defaultValue;
		}
		if (obj is float) {
			return ((float)obj).ToString (CultureInfo.InvariantCulture);
		}
		if (obj is double) {
			return ((double)obj).ToString (CultureInfo.InvariantCulture);
		}
		return obj.ToString ();
	}
	
	/// <summary>
	/// Fractions are cut toward zero, as a cast does: 2.7 gives 2.
	/// </summary>
	public static int toInt(this object obj, int defaultValue = 0){
		if (obj == null) {
			return defaultValue;
		}
		if (obj is int) {
			return (int)obj;
		}
		if (obj is long) {
			return (int)(long)obj;
		}
		if (obj is float) {
			return (int)(float)obj;
		}
		if (obj is double) {
			return (int)(double)obj;
		}
		if (obj is bool) {
			return (bool)obj ? 1 : 0;
		}
		string str = obj as string;
		if (str != null) {
			int i;
			if (int.TryParse (str, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) {
				return i;
			}
			double d;
			if (double.TryParse (str, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
				return (int)d;
			}
			return defaultValue;
		}
		if (obj is IConvertible) {
			return Convert.ToInt32 (obj, CultureInfo.InvariantCulture);
		}
		return defaultValue;
	}
	
	public static long toLong(this object obj, long defaultValue = 0){
		if (obj == null) {
			return defaultValue;
		}
		if (obj is float) {
			return (long)(float)obj;
		}
		if (obj is double) {
			return (long)(double)obj;
		}
		if (obj is bool) {
			return (bool)obj ? 1 : 0;
		}
		string str = obj as string;
		if (str != null) {
			long l;
			if (long.TryParse (str, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) {
				return l;
			}
			double d;
			if (double.TryParse (str, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
				return (long)d;
			}
			return defaultValue;
		}
		if (obj is IConvertible) {
			return Convert.ToInt64 (obj, CultureInfo.InvariantCulture);
		}
		return defaultValue;
	}
	
	public static float toFloat(this object obj, float defaultValue = 0f){
		if (obj == null) {
			return defaultValue;
		}
		if (obj is float) {
			return (float)obj;
		}
		if (obj is bool) {
			return (bool)obj ? 1f : 0f;
		}
		string str = obj as string;
		if (str != null) {
			float f;
			if (float.TryParse (str, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) {
				return f;
			}
			return defaultValue;
		}
		if (obj is IConvertible) {
			return Convert.ToSingle (obj, CultureInfo.InvariantCulture);
		}
		return defaultValue;
	}
	
	/// <summary>
	/// Numbers are true when not zero; text is true for "true" in any case or a non-zero number.
	/// </summary>
	public static bool toBool(this object obj, bool defaultValue = false){
		if (obj == null) {
			return defaultValue;
		}
		if (obj is bool) {
			return (bool)obj;
		}
		string str = obj as string;
		if (str != null) {
			bool b;
			if (bool.TryParse (str, out b)) {
				return b;
			}
			double d;
			if (double.TryParse (str, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
				return d != 0;
			}
			return defaultValue;
		}
		if (obj is IConvertible) {
			return Convert.ToDouble (obj, CultureInfo.InvariantCulture) != 0;
		}
		return defaultValue;
	}
	
	/// <summary>
	/// Takes a Vector3 or Vector2, a point text "{x, y}", a list [x, y(, z)] or a dictionary with
	/// x, y and z.
	/// </summary>
	public static Vector3 toVector3(this object obj, Vector3 defaultValue = default(Vector3)){
		if (obj == null) {
			return defaultValue;
		}
		if (obj is Vector3) {
			return (Vector3)obj;
		}
		if (obj is Vector2) {
			return (Vector2)obj;
		}
		string str = obj as string;
		if (str != null) {
			return StringConvert.pointValue (str);
		}
		Dictionary<string, object> dict = obj as Dictionary<string, object>;
		if (dict != null) {
			return new Vector3 (dict.floatValue ("x"), dict.floatValue ("y"), dict.floatValue ("z"));
		}
		IList list = obj as IList;
		if (list != null) {
			return new Vector3 (list.Count > 0 ? list [0].toFloat () : 0f, list.Count > 1 ? list [1].toFloat () : 0f, list.Count > 2 ? list [2].toFloat () : 0f);
		}
		return defaultValue;
	}
	
	public static Vector2 toVector2(this object obj, Vector2 defaultValue = default(Vector2)){
		if (obj == null) {
			return defaultValue;
		}
		if (obj is Vector2) {
			return (Vector2)obj;
		}
		return (Vector2)obj.toVector3 ((Vector3)defaultValue);
	}
	
	/// <summary>
	/// True for null and for an engine object that has been destroyed.
	/// </summary>
	public static bool isNull(this object obj){
		if (obj == null) {
			return true;
		}
		UnityEngine.Object uo = obj as UnityEngine.Object;
		if (!ReferenceEquals (uo, null)) {
			return uo == null;
		}
		return false;
	}
	
	/// <summary>
	/// Every key of source is written into target, replacing the value already there.
	/// </summary>
	public static void replaceValue(ref Dictionary<string, object> target, ref Dictionary<string, object> source){
		if (target == null || source == null) {
			return;
		}
		foreach (KeyValuePair<string, object> pair in source) {
			target [pair.Key] = pair.Value;
		}
	}
	
	public static void Swap<T>(ref T a, ref T b){
		T t = a;
		a = b;
		b = t;
	}
	
	/// <summary>
	/// The method of that name on obj, public or not: the one taking parameters of types (none
	/// when types is null), or with simple the one of that name whatever it takes. Null if there
	/// is none.
	/// </summary>
	public static MethodInfo getMethodInfo(this object obj, string name, Type[] types = null, bool simple = false){
		if (obj == null || name == null) {
			return null;
		}
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		if (simple) {
			return obj.GetType ().GetMethod (name, flags);
		}
		return obj.GetType ().GetMethod (name, flags, null, types ?? Type.EmptyTypes, null);
	}
	
	/// <summary>
	/// Calls the method of that name on obj, public or not, with the parameters. A name with no
	/// such method does nothing and gives null.
	/// </summary>
	public static object invokeMethod(this object obj, string name, params object[] parameters){
		MethodInfo method = obj.getMethodInfo (name, null, true);
		if (method == null) {
			return null;
		}
		return method.Invoke (obj, parameters);
	}
	
	/// <summary>
	/// Converts one element for toList&lt;T&gt;: an element already of type T is kept; numbers,
	/// text, vectors, lists and dictionaries are converted.
	/// </summary>
	internal static T convertTo<T>(object obj){
		if (obj is T) {
			return (T)obj;
		}
		Type type = typeof(T);
		object value = null;
		if (type == typeof(int)) {
			value = obj.toInt ();
		} else if (type == typeof(float)) {
			value = obj.toFloat ();
		} else if (type == typeof(long)) {
			value = obj.toLong ();
		} else if (type == typeof(bool)) {
			value = obj.toBool ();
		} else if (type == typeof(string)) {
			value = obj.toString ();
		} else if (type == typeof(Vector3)) {
			value = obj.toVector3 ();
		} else if (type == typeof(Vector2)) {
			value = obj.toVector2 ();
		} else if (type == typeof(List<object>)) {
			value = obj.toList ();
		}
		return value is T ? (T)value : default(T);
	}
}
