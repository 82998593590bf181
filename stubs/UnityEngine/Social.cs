// Stands in for the Unity engine: Social and UnityEngine.SocialPlatforms. No game service is
// signed in: the local user is not authenticated and every request answers false.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }

		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);

		void LoadFriends(Action<bool> callback);

		IUserProfile[] friends { get; }

		bool authenticated { get; }
	}

	public interface IAchievement
	{
	}

	public interface IAchievementDescription
	{
	}

	internal sealed class LocalUser : ILocalUser
	{
		public string userName
		{
			get { return null; }
		}

		public string id
		{
			get { return null; }
		}

		public IUserProfile[] friends
		{
			get { return new IUserProfile[0]; }
		}

		public bool authenticated
		{
			get { return false; }
		}

		public void Authenticate(Action<bool> callback)
		{
			callback(false);
		}

		public void LoadFriends(Action<bool> callback)
		{
			callback(false);
		}
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		private static readonly ILocalUser s_LocalUser = new LocalUser();

		public static ILocalUser localUser
		{
			get { return s_LocalUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback(false);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			callback(false);
		}

		/// <summary>
		/// Both UI calls do nothing in this stub. The engine passes them on to the active social
		/// platform, which shows its achievements or leaderboard screen.
		/// </summary>
		public static void ShowAchievementsUI()
		{
		}

		public static void ShowLeaderboardUI()
		{
		}
	}
}
