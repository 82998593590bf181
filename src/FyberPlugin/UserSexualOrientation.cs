using UnityEngine;

namespace FyberPlugin
{
	/// <summary>
	/// These values indicate the sexual orientation of a user.
	/// </summary>
	public enum UserSexualOrientation 
	{
		/// <summary>
		/// Indicates the user is exclusively or predominantly attracted to members of the opposite sex.
		/// </summary>
		straight,
		
		/// <summary>
		/// Indicates the user is sexually attracted to members of both sexes.
		/// </summary>
		bisexual,
		
		/// <summary>
		/// Indicates the user is exclusively or predominantly attracted to members of the same sex.
		/// </summary>
		gay,
		
		/// <summary>
		/// Indicates the user is either unsure or simply does not answer the Sexual Orientation question. It could also indicate any out of the orgestablished options above.
		/// </summary>
		unknown
	}
}
