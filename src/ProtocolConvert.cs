using UnityEngine;

/// <summary>
/// Packing of the binary sync messages: a float goes as a short or unsigned short holding the
/// value times scale, rounded (12.34 at scale 100 is 1234), and toProFloat divides it back.
/// </summary>
public static class ProtocolConvert{
	
	public static byte toProByte(this int value){
		return (byte)value;
	}
	
	public static short toProShort(this int value){
		return (short)value;
	}
	
	public static short toProShort(this float value, float scale){
		return (short)Mathf.RoundToInt (value * scale);
	}
	
	public static ushort toProUShort(this float value, float scale){
		return (ushort)Mathf.RoundToInt (value * scale);
	}
	
	public static float toProFloat(this short value, float scale = 100f){
		return value / scale;
	}
	
	public static float toProFloat(this ushort value, float scale = 100f){
		return value / scale;
	}
	
	public static int toProInt(this short value){
		return value;
	}
	
	public static int toProInt(this byte value){
		return value;
	}
}
