/*
 * Holds the OptionUpdate name as a constant; nothing else is defined.
 */
using UnityEngine;

public class PopupNotification  {

	public const string OptionUpdate = "OptionUpdate";

}
