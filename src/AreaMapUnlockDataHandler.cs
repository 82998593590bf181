/*
 * Builds AreaMapUnlockData objects from areaMapUnlock.json, grouped by the spaceShipId of each
 * config entry. No table name is set, so this handler holds config only and never loads user data.
 */
using System.Collections.Generic;
using System;
using QuavoLin.DataBase;
using UnityEngine;

sealed internal class AreaMapUnlockDataHandler : DataHandler<AreaMapUnlockDataHandler, Dictionary<string, object>>
{
    public Dictionary<string, AreaMapUnlockData> _mapUnlockData;

    public AreaMapUnlockDataHandler()
    {
        _configRelativeURL = "areaMapUnlock.json";
        _mapUnlockData = new Dictionary<string, AreaMapUnlockData>();
        LoadConfig();
    }

    protected override void OnLoadConfig()
    {
        Dictionary<string, object> config = DictionaryConvert.dictionaryValue(_config, "config");
        foreach (KeyValuePair<string, object> kv in config)
        {
            Dictionary<string, object> areaMapUnlockDic = ObjectConvert.toDictionary(kv.Value);
            string spaceShipId = DictionaryConvert.stringValue(areaMapUnlockDic, "spaceShipId");
            // Entries sharing a spaceShipId reuse the same object, so each later entry is passed
            // to that object's ReloadData again.
            AreaMapUnlockData areaMapUnlockData = GetAreaMapUnlockData(spaceShipId);
            if (areaMapUnlockData == null)
            {
                areaMapUnlockData = new AreaMapUnlockData();
                _mapUnlockData[spaceShipId] = areaMapUnlockData;
            }
            areaMapUnlockData.ReloadData(areaMapUnlockDic);
        }
    }

    public AreaMapUnlockData GetAreaMapUnlockData(string spaceShipId)
    {
        return DictionaryConvert.objectValue<string, AreaMapUnlockData>(_mapUnlockData, spaceShipId);
    }

    public AreaMapUnlockData[] GetAreaMapUnlockDatas()
    {
        List<AreaMapUnlockData> mapUnlockDatas = _mapUnlockData.getValuesList();
        // The sort uses string comparison of SpaceShipId, not numeric order: "10" sorts before
        // "9".
        mapUnlockDatas.Sort((AreaMapUnlockData x, AreaMapUnlockData y) =>
        {
            return x.SpaceShipId.CompareTo(y.SpaceShipId);
        });
        return mapUnlockDatas.ToArray();
    }
}
