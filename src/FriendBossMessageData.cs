/*
 * Pairs a boss with one of its help records for message lists. HelpData is null when the listed
 * user has not helped.
 */
using UnityEngine;

public class FriendBossMessageData {
    private FriendBossData _bossData;
    public FriendBossData BossData {
        get { return this._bossData; }
    }

    private FriendBossHelpData _helpData;
    public FriendBossHelpData HelpData {
        get { return this._helpData;}
    }
    public FriendBossMessageData(FriendBossData bossData, FriendBossHelpData helpData) {
        this._bossData = bossData;
        this._helpData = helpData;
    }

} 
