using UnityEngine;

namespace FyberPlugin
{
	/// <summary>
	/// These values indicate the type of connection available to the device.
	/// </summary>
	public enum UserConnection 
	{
		/// <summary>
		/// Indicates that the device has wifi connection.
		/// </summary>
		wifi,
		
		/// <summary>
		/// Indicates that the device is using 3G for internet access. Might not be accurate depending on the mobile provider. If not 'wifi' it is most likely '3g'.
		/// </summary>
		three_g
	}
}
