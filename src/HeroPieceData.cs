/*
 * Keeps a hero piece's static fields, loaded by ReloadConfig, apart from its owned count, which
 * ReloadData loads from a user dictionary it keeps a reference to. SetCount changes both the field
 * and that dictionary so the two agree. copy assigns each field to a new instance and passes
 * userData through DictionaryConvert.copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroPieceData: NSObject
{
    public System.Collections.Generic.Dictionary<string, object> userData;
    public int heroPieceId;
    public int order;
    public string relate;
    public int relateId;
    public string name;
    public string desc;
    public int count;
    public string rarity;

    public HeroPieceData() : base(){
        
    }

    public void ReloadConfig(Dictionary<string, object> config) {
        // The config keys leave count and userData untouched, so reloading config keeps the owned
        // amount.
        this.heroPieceId = DictionaryConvert.intValue(config, "heroPieceId", 0);
        this.order = DictionaryConvert.intValue(config, "order", 0);
        this.relate = DictionaryConvert.stringValue(config, "relate", null);
        this.relateId = DictionaryConvert.intValue(config, "relateId", 0);
        this.name = DictionaryConvert.stringValue(config, "name", null);
        this.desc = DictionaryConvert.stringValue(config, "desc", null);
        this.rarity = DictionaryConvert.stringValue(config, "rarity", null);
    }

    public void ReloadData(Dictionary<string, object> data) {
        this.userData = data;
        this.count = DictionaryConvert.intValue(data, "count", 0);
    }

    public void SetCount(int count) {
        this.count = count;
        // ReloadData must have run first, because userData is null until then.
        this.userData["count"] = count;
    }


    public override object copy() {
        var copyHeroPieceData = base.copy() as HeroPieceData;
        copyHeroPieceData.userData = DictionaryConvert.copy(this.userData);
        copyHeroPieceData.heroPieceId = this.heroPieceId;
        copyHeroPieceData.order = this.order;
        copyHeroPieceData.relate = this.relate;
        copyHeroPieceData.relateId = this.relateId;
        copyHeroPieceData.name = this.name;
        copyHeroPieceData.desc = this.desc;
        copyHeroPieceData.count = this.count;
        copyHeroPieceData.rarity = this.rarity;
        return copyHeroPieceData;
    }
}
