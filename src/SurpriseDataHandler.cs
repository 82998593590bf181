/*
 * Picks one surprise-attack target from the friends or revenge lists of SpaceShipDataHandler,
 * alternating between the two lists through a "showIndex" value stored in user data. Only
 * candidates whose "attack" flag is true are eligible. A friend is picked at random, while a
 * revenge target is always the first eligible entry. The chosen dictionary gets a "selectType"
 * value so the caller can tell which list it came from.
 */
using System.Collections.Generic;

public class SurpriseDataHandler : DataHandler<SurpriseDataHandler, Dictionary<string, object>>
{
    public SurpriseDataHandler()
    {
        this._tableName = "surprise";
    }
    public Dictionary<string, object> ShowSurpriseOther(int userId)
    {
        int showIndex = this._userData.intValue("showIndex", 0);
        // Values above ShowRevenge are reset to 0.
        if(showIndex > (int)(SurpriseShowIndex.ShowRevenge))
        {
            showIndex = 0;
        }
        SurpriseShowIndex type = (SurpriseShowIndex)showIndex;
        List<object> friendsList = GetCanAttackList(SpaceShipDataHandler.Instance.FriendsList);
        List<object> revengeList = GetCanAttackList(SpaceShipDataHandler.Instance.RevengeList);
        int friendsCount = friendsList.Count;
        int revengeCount = revengeList.Count;
        // Example: with showIndex on friends and two eligible friends, a random friend is returned
        // and the next call prefers revenge. If there are no friends but revenge targets exist, a
        // revenge target is returned and the preference stays on friends.
        if(type == SurpriseShowIndex.ShowFriends && friendsCount > 0)
        {
            this.SetUserData("showIndex", (int)SurpriseShowIndex.ShowRevenge);
            return GetFriendsListData(friendsList);
        }

        if(type == SurpriseShowIndex.ShowFriends && friendsCount == 0 && revengeCount > 0)
        {
            this.SetUserData("showIndex", (int)SurpriseShowIndex.ShowFriends);
            return GetRevengeListData(userId, revengeList);
        }

        if(type == SurpriseShowIndex.ShowRevenge && revengeCount > 0)
        {
            this.SetUserData("showIndex", (int)SurpriseShowIndex.ShowFriends);
            return GetRevengeListData(userId, revengeList);
        }

        if(type == SurpriseShowIndex.ShowRevenge && revengeCount == 0 && friendsCount > 0)
        {
            this.SetUserData("showIndex", (int)SurpriseShowIndex.ShowRevenge);
            return GetFriendsListData(friendsList);
        }
        // Reached when no branch matches, including when both eligible lists are empty.
        return null;
    }
    Dictionary<string, object>GetFriendsListData(List<object> friendsList)
    {
        // The random index is drawn from IntConvert.toWDRandomIndex over the eligible friend
        // count.
        int randomIndex = IntConvert.toWDRandomIndex(friendsList.Count);
        Dictionary<string, object> data = friendsList.dictionaryValue<object>(randomIndex);
        if(data.ContainsKey("selectType"))
        {
            data["selectType"] = FriendsAndRevengeWindow.FriendsType;
        }
        else
        {
            data.Add("selectType", FriendsAndRevengeWindow.FriendsType);
        }
        return data;
    }
    Dictionary<string, object> GetRevengeListData(int userId, List<object> revengeList)
    {
        Dictionary<string, object> data = revengeList.dictionaryValue<object>(0);
        int targetUserId = data.intValue("userId");
        // showIndex has already been updated by the caller, so this null still flips the
        // preference.
        if(targetUserId == userId)
        {
            return null;
        }
        if(data.ContainsKey("selectType"))
        {
            data["selectType"] = FriendsAndRevengeWindow.RevengeType;
        }
        else
        {
            data.Add("selectType", FriendsAndRevengeWindow.RevengeType);
        }
        return data;
    }
    List<object> GetCanAttackList(List<object> candidates)
    {
        List<object> canAttackList = new List<object>();
        // Keeps the candidates' original order, which is why revenge selection takes the first
        // eligible entry.
        for(int i=0; i<candidates.Count; i++)
        {
            Dictionary<string, object> data = candidates.dictionaryValue<object>(i);
            bool attack = data.boolValue("attack");
            if(attack)
            {
                canAttackList.Add(data);
            }
        }
        return canAttackList;
    }
}
