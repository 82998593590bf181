/*
 * Holds the four swipe direction names as string constants.
 */
using UnityEngine;

public class GesturesTypeString {
	public const string Left   = "left";
	public const string Right  = "right";
	public const string Top    = "top";
	public const string Down   = "down";
}
