using UnityEngine;

namespace FyberPlugin
{
	/// <summary>
	/// These values indicate the level of formal education obtained by the user.
	/// </summary>
	public enum UserEducation 
	{
		/// <summary>
		/// Indicates that the user level of education is another value that is not listed below
		/// </summary>
		other,
		
		/// <summary>
		/// Indicates that the user declared not having any formal education.
		/// </summary>
		none,
		
		/// <summary>
		/// Indicates that the user has a high school diploma.
		/// </summary>
		high_school,
		
		/// <summary>
		/// Indicates that the user is currently studying in college.
		/// </summary>
		in_college,
		
		/// <summary>
		/// Indicates that the user has spend some time in college.
		/// </summary>
		some_college,
		
		/// <summary>
		/// Indicates that the user is close to q 2 year academic degree.
		/// </summary>
		associates,
		
		/// <summary>
		/// Indicates that the user obtained a 4 year academic degree.
		/// </summary>
		bachelors,
		
		/// <summary>
		/// Indicates that the user obtained a 5+ year academic degree.
		/// </summary>
		masters,
		
		/// <summary>
		/// Indicates that the user has obtained a doctorate.
		/// </summary>
		doctorate
	}
}
