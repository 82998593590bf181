namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>
	/// Contains information about a player. Exposes additional information functionality on
	/// top of <seealso cref="PlayGamesUserProfile"/>, such as retrieving the player's player
	/// ID or in-game name.
	/// </summary>
	public class Player : PlayGamesUserProfile
	{
		///Not a part of the external API to construct a valid Player.
		internal Player (string displayName, string playerId, string avatarUrl)
			: base (displayName, playerId, avatarUrl)
		{
		}
	}
}
