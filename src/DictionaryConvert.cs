using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads typed values out of the dictionaries of JsonParse and the configs. A null dictionary,
/// a missing key or a null value gives the default; the value is converted by ObjectConvert.
/// The overloads that take a list and an index read a list element the same way.
/// </summary>
public static class DictionaryConvert{
	
	public static V objectValue<K, V>(this Dictionary<K, V> dict, K key, V defaultValue = default(V)){
		V value;
		if (dict == null || key == null || !dict.TryGetValue (key, out value)) {
			return defaultValue;
		}
		return value;
	}
	
	public static bool containsKey<K, V>(this Dictionary<K, V> dict, K key){
		return dict != null && key != null && dict.ContainsKey (key);
	}
	
	public static int intValue<K, V>(this Dictionary<K, V> dict, K key, int defaultValue = 0){
		return ObjectConvert.toInt (dict.objectValue (key), defaultValue);
	}
	
	public static float floatValue<K, V>(this Dictionary<K, V> dict, K key, float defaultValue = 0f){
		return ObjectConvert.toFloat (dict.objectValue (key), defaultValue);
	}
	
	public static bool boolValue<K, V>(this Dictionary<K, V> dict, K key, bool defaultValue = false){
		return ObjectConvert.toBool (dict.objectValue (key), defaultValue);
	}
	
	public static string stringValue<K, V>(this Dictionary<K, V> dict, K key, string defaultValue = null){
		return ObjectConvert.toString (dict.objectValue (key), defaultValue);
	}
	
	public static Dictionary<string, object> dictionaryValue<K, V>(this Dictionary<K, V> dict, K key, Dictionary<string, object> defaultValue = null){
		return ObjectConvert.toDictionary (dict.objectValue (key), defaultValue);
	}
	
	public static List<object> listValue<K, V>(this Dictionary<K, V> dict, K key, List<object> defaultValue = null){
		return ObjectConvert.toList (dict.objectValue (key), defaultValue);
	}
	
	public static List<T> listValue<T>(this Dictionary<string, object> dict, string key, List<T> defaultValue = null){
		return ObjectConvert.toList<T> (dict.objectValue (key), defaultValue);
	}
	
	public static List<T> listValue<K, V, T>(this Dictionary<K, V> dict, K key, List<T> defaultValue = null){
		return ObjectConvert.toList<T> (dict.objectValue (key), defaultValue);
	}
	
	public static Vector3 vector3Value<K, V>(this Dictionary<K, V> dict, K key, Vector3 defaultValue = default(Vector3)){
		return ObjectConvert.toVector3 (dict.objectValue (key), defaultValue);
	}
	
	public static Vector2 vector2Value<K, V>(this Dictionary<K, V> dict, K key, Vector2 defaultValue = default(Vector2)){
		return ObjectConvert.toVector2 (dict.objectValue (key), defaultValue);
	}
	
	public static int intValue(List<object> list, int index, int defaultValue = 0){
		return ListConvert.intValue (list, index, defaultValue);
	}
	
	public static float floatValue(List<object> list, int index, float defaultValue = 0f){
		return ListConvert.floatValue (list, index, defaultValue);
	}
	
	public static string stringValue(List<object> list, int index, string defaultValue = null){
		return ListConvert.stringValue (list, index, defaultValue);
	}
	
	public static Dictionary<string, object> dictionaryValue(List<object> list, int index, Dictionary<string, object> defaultValue = null){
		return ListConvert.dictionaryValue (list, index, defaultValue);
	}
	
	public static List<object> listValue(List<object> list, int index, List<object> defaultValue = null){
		return ListConvert.listValue (list, index, defaultValue);
	}
	
	/// <summary>
	/// A shallow copy: the values are shared with the source.
	/// </summary>
	public static Dictionary<K, V> copy<K, V>(this Dictionary<K, V> dict){
		if (dict == null) {
			return null;
		}
		return new Dictionary<K, V> (dict);
	}
	
	/// <summary>
	/// Dictionaries and lists inside are copied too, down to the leaves.
	/// </summary>
	public static Dictionary<string, object> deepCopy(this Dictionary<string, object> dict){
		return (Dictionary<string, object>)ListConvert.deepCopyValue (dict);
	}
	
	/// <summary>
	/// Every entry of other is written into dict, replacing a value under the same key.
	/// </summary>
	public static void addEntriesFromDictionary<K, V>(this Dictionary<K, V> dict, Dictionary<K, V> other){
		if (dict == null || other == null) {
			return;
		}
		foreach (KeyValuePair<K, V> pair in other) {
			dict [pair.Key] = pair.Value;
		}
	}
	
	public static List<K> getKeysList<K, V>(this Dictionary<K, V> dict){
		return dict == null ? null : new List<K> (dict.Keys);
	}
	
	public static List<V> getValuesList<K, V>(this Dictionary<K, V> dict){
		return dict == null ? null : new List<V> (dict.Values);
	}
	
	public static K[] getKeys<K, V>(this Dictionary<K, V> dict){
		return dict == null ? null : new List<K> (dict.Keys).ToArray ();
	}
	
	public static V[] getValues<K, V>(this Dictionary<K, V> dict){
		return dict == null ? null : new List<V> (dict.Values).ToArray ();
	}
}
