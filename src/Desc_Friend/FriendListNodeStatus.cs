/*
 * Enumerates the states of a friend list node, with explicit values 0 to 2.
 */
using UnityEngine;

namespace Desc_Friend
{
    public enum FriendListNodeStatus
    {
        NoFriend = 0,       //无好友
        EditFriend = 1,     //超级好友的编辑状态
        HasFriend = 2,      //有好友
    }
}
