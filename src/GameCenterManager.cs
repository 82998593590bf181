/*
 * Wraps Unity's Social API for sign-in, friends, achievements and leaderboards, and hands the
 * results to UserDataHandler. Start begins authentication, and HandleAuthenticated always passes a
 * dictionary with a "success" flag to GameCenterLogin, adding the player's name and id when
 * sign-in works. GetFriendsLoaded collects friend ids into a JSON array. That array is either sent
 * to WebFindMyFriends or stored on UserDataHandler until login finishes. The report and show
 * methods work only after authentication has succeeded, so Start has to run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;


/// <summary>
/// Ios game center对应的类，用于登录、拉取好友、排行等等
/// </summary>
public class GameCenterManager {

    private static GameCenterManager _instance;

    /// <summary>
    /// The instance is created eagerly in the static constructor and shared through Instance.
    /// </summary>
    static GameCenterManager()
    {
        _instance = new GameCenterManager();
    }
    private  GameCenterManager()
    {
    }

    public static GameCenterManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Authentication is asynchronous: HandleAuthenticated runs later, and until it reports success
    /// the report and show methods do nothing.
    /// </summary>
    public void Start()
    {
        //认证
        Social.localUser.Authenticate(HandleAuthenticated);
    }

    public void GetFriendsLoaded()
    {
        Debug.Log("GetFriendsLoaded 拉取好友");
        // The result arrives later in HandleFriendsLoaded, which does nothing more when the load
        // fails.
        Social.localUser.LoadFriends(HandleFriendsLoaded);
    }

    private void HandleAuthenticated(bool success)
    {
        Debug.Log("*** gamecenter 验证: success = " + success);
        if (success)
        {
            Dictionary<string,object> parameters = new Dictionary<string, object>();
            // The name and id are added only when they are not null.
            if(UnityEngine.Social.localUser.userName != null){
                parameters.Add("gameCenterName",UnityEngine.Social.localUser.userName);
            }
            if(UnityEngine.Social.localUser.id != null){
                parameters.Add("gameCenterId",UnityEngine.Social.localUser.id);
            }
            // The flag is set through the indexer after the optional keys, so GameCenterLogin
            // always gets "success". On failure it is the only key sent.
            parameters["success"] = success;
            UserDataHandler.Instance.GameCenterLogin(parameters);

        }
        else
        {
            Dictionary<string,object> parameters = new Dictionary<string, object>();
            parameters["success"] = success;
            UserDataHandler.Instance.GameCenterLogin(parameters);
        }
    }

    private void HandleFriendsLoaded(bool success)
    {
        Debug.Log("*** 好友拉取: success = " + success);
        if(success)
        {
            Debug.Log("friends count " + Social.localUser.friends.Length);
            List<object> alreadyInstallFriendsList = new List<object>();

            // Only the profile ids are kept, so two friends give a JSON array of two id strings.
            foreach(IUserProfile profile in Social.localUser.friends)
            {
                alreadyInstallFriendsList.Add(profile.id);
            }
            // An empty friend list is not sent on.
            if(alreadyInstallFriendsList.Count > 0)
            {
                string gameCenterFriendsJson = JsonParse.SerializeObject(alreadyInstallFriendsList);

                // If login has not finished, the JSON is stored on UserDataHandler for later
                // instead of being sent now.
                if(UserDataHandler.Instance.FinishLogin)
                {
                    UserDataHandler.Instance.WebFindMyFriends(gameCenterFriendsJson,"gameCenter");
                }
                else
                {
                    UserDataHandler.Instance.GameCenterFriendsJson = gameCenterFriendsJson;
                }
            }
        }
    }

    /// <summary>
    /// Only writes each achievement to the log and keeps no state.
    /// </summary>
    private void HandleAchievementsLoaded(IAchievement[] achievements)
    {
        Debug.Log("*** HandleAchievementsLoaded");
        foreach(IAchievement achievement in achievements)
        {
            Debug.Log("*** achievement = " + achievement);
        }
    }

    /// <summary>
    /// Only writes each description to the log and keeps no state.
    /// </summary>
    private void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions)
    {
        Debug.Log("*** HandleAchievementDescriptionsLoaded");
        foreach(IAchievementDescription achievementDescription in achievementDescriptions)
        {
            Debug.Log("*** achievementDescription = " + achievementDescription);
        }
    }

    //进度汇报
    public void ReportProgress(string achievementId, double progress)
    {
        // Reports are silently dropped while the user is not authenticated. The same goes for the
        // UI calls below.
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(achievementId, progress, HandleProgressReported);
        }

    }

    private void HandleProgressReported(bool success)
    {
        Debug.Log("*** HandleProgressReported: success = " + success);
    }

    //显示成就页面
    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    //计分板
    //比分汇报
    public void ReportScore(string leaderboardId,long score)
    {
        if (Social.localUser.authenticated)
        {
            // Social.ReportScore takes the score first and the leaderboard id second, the reverse
            // of this method's parameters.
            Social.ReportScore(score, leaderboardId, HandleScoreReported);
        }
    }

    /// <summary>
    /// Only logs the outcome. A failed report is not retried.
    /// </summary>
    public void HandleScoreReported(bool success)
    {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }

    //显示计分板
    public void ShowLeaderboard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }
}
