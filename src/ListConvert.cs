using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reads typed elements out of lists, as DictionaryConvert does for keys. A null list or an
/// index out of range gives the default; without an index the first element is read.
/// </summary>
public static class ListConvert{
	
	public static T objectValue<T>(this List<T> list, int index = 0, T defaultValue = default(T)){
		if (list == null || index < 0 || index >= list.Count) {
			return defaultValue;
		}
		return list [index];
	}
	
	public static int intValue<T>(this List<T> list, int index, int defaultValue = 0){
		return ObjectConvert.toInt (list.objectValue (index), defaultValue);
	}
	
	public static float floatValue<T>(this List<T> list, int index, float defaultValue = 0f){
		return ObjectConvert.toFloat (list.objectValue (index), defaultValue);
	}
	
	public static string stringValue<T>(this List<T> list, int index, string defaultValue = null){
		return ObjectConvert.toString (list.objectValue (index), defaultValue);
	}
	
	public static Dictionary<string, object> dictionaryValue<T>(this List<T> list, int index = 0, Dictionary<string, object> defaultValue = null){
		return ObjectConvert.toDictionary (list.objectValue (index), defaultValue);
	}
	
	public static List<object> listValue<T>(this List<T> list, int index, List<object> defaultValue = null){
		return ObjectConvert.toList (list.objectValue (index), defaultValue);
	}
	
	public static bool containsInt<T>(this List<T> list, int value){
		if (list == null) {
			return false;
		}
		foreach (T item in list) {
			if (item != null && ObjectConvert.toInt (item) == value) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A shallow copy: the elements are shared with the source.
	/// </summary>
	public static List<T> copy<T>(this List<T> list){
		if (list == null) {
			return null;
		}
		return new List<T> (list);
	}
	
	/// <summary>
	/// Lists and dictionaries inside are copied too, down to the leaves.
	/// </summary>
	public static List<T> deepCopy<T>(this List<T> list){
		return (List<T>)deepCopyValue (list);
	}
	
	/// <summary>
	/// Copies a generic List or Dictionary and everything in it; any other value is returned as it
	/// is.
	/// </summary>
	internal static object deepCopyValue(object value){
		if (value == null) {
			return null;
		}
		Type type = value.GetType ();
		if (!type.IsGenericType) {
			return value;
		}
		Type definition = type.GetGenericTypeDefinition ();
		if (definition == typeof(List<>)) {
			IList source = (IList)value;
			IList target = (IList)Activator.CreateInstance (type, source.Count);
			foreach (object item in source) {
				target.Add (deepCopyValue (item));
			}
			return target;
		}
		if (definition == typeof(Dictionary<, >)) {
			IDictionary source = (IDictionary)value;
			IDictionary target = (IDictionary)Activator.CreateInstance (type);
			foreach (DictionaryEntry entry in source) {
				target [entry.Key] = deepCopyValue (entry.Value);
			}
			return target;
		}
		return value;
	}
}
