/*
 * Forwards a format string and arguments to string.Format.
 */
namespace GamePlay
{
	public static class GLib
	{
		public static string Format(string format, params object[] args)
		{
			return string.Format(format, args);
		}
	}
}
