/*
 * Holds a single string constant, SlimeSplitBossRef, equal to its own name.
 */
namespace GamePlay
{
	public class SlimeTransform
	{
		public SlimeTransform()
		{
		}

		public static string SlimeSplitBossRef = "SlimeSplitBossRef";
	}
}
