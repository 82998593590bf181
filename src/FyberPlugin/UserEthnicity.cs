using UnityEngine;

namespace FyberPlugin
{
	/// <summary>
	/// These values indicate the ethnic group to which a user belongs.
	/// </summary>
	public enum UserEthnicity 
	{
		/// <summary>
		/// Indicates that the user has Asian origin.
		/// </summary>
		asian,
		
		/// <summary>
		/// Indicates that the user has Black origin.
		/// </summary>
		black,
		
		/// <summary>
		/// Indicates that the user has Hispanic origin.
		/// </summary>
		hispanic,
		
		/// <summary>
		/// Indicates that the user has Indian origin.
		/// </summary>
		indian,
		
		/// <summary>
		/// Indicates that the user has Middle Eastern origin.
		/// </summary>
		middle_eastern,
		
		/// <summary>
		/// Indicates that the user has Native American origin.
		/// </summary>
		native_american,
		
		/// <summary>
		/// Indicates that the user has Pacific Islander origin.
		/// </summary>
		pacific_islander,
		
		/// <summary>
		/// Indicates that the user has Caucasian origin.
		/// </summary>
		white,
		
		/// <summary>
		/// Indicates that the ethnicity of the user is either unknown or is out of the options above.
		/// </summary>
		other
	}
}
