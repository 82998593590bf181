/// <summary>
/// The battle's shared random source: the C library's rand() sequence from a fixed seed, so every
/// client that draws in the same order gets the same numbers.
/// </summary>
public static class RandomSync{
	
	public const int CCRANDOM_MAX = 32767;
	
	private static uint _next = 1;
	
	/// <summary>
	/// The next number in [0, CCRANDOM_MAX].
	/// </summary>
	public static int CCRANDOM{
		get{
			_next = _next * 1103515245 + 12345;
			return (int)((_next / 65536) % 32768);
		}
	}
	
	/// <summary>
	/// The next number in [0, 1].
	/// </summary>
	public static float CCRANDOM_0_1{
		get{
			return CCRANDOM / (float)CCRANDOM_MAX;
		}
	}
}
