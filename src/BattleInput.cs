/*
 * Collects everything a battle run needs into one object: the team data for the battle type, the
 * stage data, and the current spaceship's battle data with fixed movement and magnet parameters
 * added. The constructor does all the loading at once, so every property and getter only reads
 * state built there. Info is the combined dictionary passed on to battle code, with the keys
 * attacker, stageData, roomConfig and spaceShip. The same team and stage objects are also exposed
 * on their own. highestScore is taken from the saved record for the score-based modes.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;

public class BattleInput {
    private string _type;
    private int _areaId;
    private int _stageId;
    private StageData _stageData;
    private Dictionary<string, object> _attacker;
    private Dictionary<string, object> _info;
    /// <summary>
    /// Stays int.MaxValue for any battle type other than the four checked in the constructor.
    /// </summary>
    public int highestScore;
    public float magnetEffectTime;
    
    public BattleInput (string type, int stageId, int areaId) {
        _type = type;
        _areaId = areaId;
        _stageId = stageId;
        // 加载队伍信息 ， 将队伍信息和关卡信息装载进来
        _attacker = BattlePrepareDataHandler.Instance.GetTeamInstanceDataToBattle(type);
        _stageData = StageDataHandler.Instance.getStageData(stageId);
        _info = new Dictionary<string, object>();
        _info.Add("attacker", _attacker);
        _info.Add("stageData", _stageData);
        // Reads roomConfig off the stage data, so the stage lookup above must succeed; a null
        // StageData throws a NullReferenceException here.
        _info.Add("roomConfig", _stageData.roomConfig);

        SpaceShipData data = SpaceShipDataHandler.Instance.GetCurrentSpaceShipData();
        Dictionary<string, object> spaceShipData = data.GetBattleData();
        // Builds the nested params entry {attract: {range: {resource: 2}}, defaultSpeed: 35},
        // which replaces any params entry already in the ship's battle data.
        Dictionary<string, object> attractResource = new Dictionary<string, object> { {"resource", 2} };
        Dictionary<string, object> attractRangeData = new Dictionary<string, object> { {"range", attractResource} };
        Dictionary<string, object> spaceShipBattleParams = new Dictionary<string, object> { {"attract", attractRangeData}, {"defaultSpeed", 35f} };
        spaceShipData["params"] = spaceShipBattleParams;
        Dictionary<string, object> multiply = new Dictionary<string, object> ();
        // energy and delay are copied from the ship's own energy and skill sections, while the
        // three multipliers below are fixed values.
        multiply["energy"] = spaceShipData.dictionaryValue("energy").floatValue("count");
        multiply["speedMultiply"] = 3; // 速度多倍
        multiply["scoreMultiply"] = 1; // 分数多倍
        multiply["bgSpeedMultiply"] = 8; // 背景速度多倍
        multiply["delay"] = spaceShipData.dictionaryValue("skill").floatValue("effectTime");
        spaceShipData["multiply"] = multiply;
        _info.Add("spaceShip", spaceShipData);
        // The magnet time is read from the ship data and kept as a field for direct access.
        magnetEffectTime = spaceShipData.dictionaryValue("magnet").floatValue("effectTime");
        highestScore = int.MaxValue;
        // assistFriendBoss and friendBoss share one saved record.
        if (_type == "assistFriendBoss" || _type == "friendBoss") {
            highestScore = BattleDataHandler.Instance.FriendBossHighestScore;
        } else if (_type == "spaceShipDash") {
            highestScore = BattleDataHandler.Instance.SpaceShipHighestScore;
        } else if (_type == "flightShoot") {
            highestScore = BattleDataHandler.Instance.FlightShootHighestScore;
        }

    }


    
    #region 

    public string Type {
        get {
            return _type;
        }
    }

    public int AreaId {
        get {
            return _areaId;
        }
    }

    public int StageId {
        get {
            return _stageId;
        }
    }

    public StageData StageData {
        get {
            return _stageData;
        }
    }

    public Dictionary<string, object> attacker {
        get {
            return _attacker;
        }
    }

    public Dictionary<string, object> Info {
        get {
            return _info;
        }
    }

    public List<object> roomConfig {
        get {
            return _stageData.roomConfig;
        }
    }
    #endregion

    public List<EduHeroData> GetHeroList () {
        // Converts the heros entry of the team dictionary on each call; the Dictionary indexer
        // throws KeyNotFoundException if the key is absent.
        return _attacker["heros"].toList<EduHeroData>(null);
    }

    public List<MonsterInstanceData> GetMonsterList () {
        return _attacker["monsters"].toList<MonsterInstanceData>(null);
    }

    public Dictionary<string, object> GetShipData () {
        return _info.dictionaryValue("spaceShip");
    }
    
    /// <summary>
    /// Looks up the Info entry whose key is the battle type string, for example spaceShipDash,
    /// rather than a fixed key.
    /// </summary>
    public Dictionary<string, object> GetModeData () {
        return _info.dictionaryValue(Type);
    }
}
