using UnityEngine;

namespace FyberPlugin
{
	/// <summary>
	/// These values indicate the marital status of a user.
	/// </summary>
	public enum UserMaritalStatus 
	{
		/// <summary>
		/// Indicates the user has no formal or informal partner.
		/// </summary>
		single,
		
		/// <summary>
		/// Indicates the user is a non-passive member of a caring relationship with another adult.
		/// </summary>
		relationship,
		
		/// <summary>
		/// Indicates the user is formally married or has had a prolonged informal relationship.
		/// </summary>
		married,
		
		/// <summary>
		/// Indicates the user is no longer in a formal or informal relationship.
		/// </summary>
		divorced,
		
		/// <summary>
		/// Indicates the user is formally engaged or has an understanding in anticipation of marriage.
		/// </summary>
		engaged
	}
}
