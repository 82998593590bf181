using UnityEngine;

namespace FyberPlugin
{
	/// <summary>
	/// These values indicate the gender of a user.
	/// </summary>
	public enum UserGender 
	{
		/// <summary>
		/// Indicates the user identifies with the male gender.
		/// </summary>
		male,
		
		/// <summary>
		/// Indicates the user identifies with the female gender.
		/// </summary>
		female,
		
		/// <summary>
		/// Indicates the user identifies with neither male or the female gender.
		/// </summary>
		other
	}
}
