namespace GooglePlayGames.BasicApi
{
	public class CommonTypesUtil
	{
		/**
     * Returns <code>true</code> if <code>status</code> indicates a successful
     * operation.
     */
		public static bool StatusIsSuccess(ResponseStatus status)
		{
			// Only positive statuses count as success. Zero and negative values are failures.
			return status > 0;
		}
	}
}
