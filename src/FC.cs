using UnityEngine;

/// <summary>
/// Float constants of the battle. Type is the valueType of a config position given as fractions
/// of the battle area.
/// </summary>
public static class FC{
	public const float PI = Mathf.PI;
	public const float PI_2 = Mathf.PI / 2f;
	public const float PI_4 = Mathf.PI / 4f;
	public const float PIX2 = Mathf.PI * 2f;
	public const string Type = "float";
}
