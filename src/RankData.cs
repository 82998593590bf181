/*
 * Holds one leaderboard entry: a raw dictionary that keeps every field received, plus typed copies
 * of rank, score, user id, VIP flag, avatar, name and battle team. These copies are refreshed from
 * the dictionary on each reload.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using UnityEngine;

public class RankData{
    public Dictionary<string, object> Data = new Dictionary<string, object>();

    public int rank;
    public int score;
    public int userId;
    public bool hadVIP;
    public int userAvatar;
    public string userName;
    public Dictionary<string, object> battleTeam;

    public RankData(){}

    public void ReloadData(Dictionary<string, object> data){
        if(data == null) return;
        // Entries are merged into Data rather than replacing it. A partial update keeps earlier
        // keys, and every typed field is re-read from the merged dictionary.
        DictionaryConvert.addEntriesFromDictionary(this.Data, data);
        this.rank = DictionaryConvert.intValue(this.Data, "rank", 0);
        this.score = DictionaryConvert.intValue(this.Data, "score", 0);
        this.userId = DictionaryConvert.intValue(this.Data, "userId", 0);
        this.hadVIP = DictionaryConvert.boolValue(this.Data, "hadVIP", false);
        this.userAvatar = DictionaryConvert.intValue(this.Data, "userAvatar", 0);
        // If no name is stored, a localized default string is used instead.
        this.userName = DictionaryConvert.stringValue(this.Data, "userName", Common.LocalizedStringForKey("没有名字", true));
        this.battleTeam = DictionaryConvert.dictionaryValue(this.Data, "battleTeam", null);
    }
}
