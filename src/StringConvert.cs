using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// String helpers: null-safe comparison, the "{x, y}" point and size texts of the configs,
/// digests and the strings of the binary sync messages.
/// </summary>
public static class StringConvert{
	
	public static bool equals(this string a, string b){
		return string.Equals (a, b);
	}
	
	/// <summary>
	/// "{x, y}" (braces and spaces optional) as a point; missing numbers are 0.
	/// </summary>
	public static Vector3 pointValue(this string str){
		float[] values = parseFloats (str);
		return new Vector3 (values.Length > 0 ? values [0] : 0f, values.Length > 1 ? values [1] : 0f, values.Length > 2 ? values [2] : 0f);
	}
	
	/// <summary>
	/// "{width, height}" as a size.
	/// </summary>
	public static Vector2 sizeValue(this string str){
		float[] values = parseFloats (str);
		return new Vector2 (values.Length > 0 ? values [0] : 0f, values.Length > 1 ? values [1] : 0f);
	}
	
	private static float[] parseFloats(string str){
		if (string.IsNullOrEmpty (str)) {
			return new float[0];
		}
		string[] parts = str.Trim ().Trim ('{', '}').Split (',');
		float[] values = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++) {
			float.TryParse (parts [i].Trim (), NumberStyles.Float, CultureInfo.InvariantCulture, out values [i]);
		}
		return values;
	}
	
	/// <summary>
	/// Lowercase hex MD5 digest of the UTF-8 bytes.
	/// </summary>
	public static string MD5(string str){
		using (var md5 = System.Security.Cryptography.MD5.Create ()) {
			return toHex (md5.ComputeHash (Encoding.UTF8.GetBytes (str)));
		}
	}
	
	/// <summary>
	/// Lowercase hex SHA-1 digest of the UTF-8 bytes.
	/// </summary>
	public static string SHA1(string str){
		using (var sha1 = System.Security.Cryptography.SHA1.Create ()) {
			return toHex (sha1.ComputeHash (Encoding.UTF8.GetBytes (str)));
		}
	}
	
	private static string toHex(byte[] bytes){
		StringBuilder sb = new StringBuilder (bytes.Length * 2);
		foreach (byte b in bytes) {
			sb.Append (b.ToString ("x2"));
		}
		return sb.ToString ();
	}
	
	/// <summary>
	/// Length-prefixed UTF-8; a null string is written as empty. readString reads it back.
	/// </summary>
	public static void writeString(BinaryWriter writer, string str){
		writer.Write (str ?? string.Empty);
	}
	
	public static string readString(BinaryReader reader){
		return reader.ReadString ();
	}
}
