/*
 * Byte event-type codes; ChangeBossRule compares its event type against Boss.
 */
namespace GamePlay {
	public class EventScene {
		public static byte Normal = 1;

		public static byte Boss = 2;
	}
}
