/*
 * Defines buff config records built from dictionaries: draw-pool settings, energy settings and one
 * definition per buff. It also defines BuffObject, a runtime wrapper, and BuffProtocol, which
 * packs a key, a 2D position and a timestamp into bytes. BuffDataHandler loads buff.json in its
 * constructor. OnLoadConfig rebuilds selectData, energyData, buffDatas and unitData from the
 * "select", "energy" and "buff" sections and from the whole config. Callers look a buff up by key
 * with getBuffData, or get a fresh BuffObject for each matching key with getCurrentBuffObjects.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BuffSelectData
{
    public BuffSelectData(Dictionary<string, object> parameters)
    {
        // When keys are absent, the defaults are cooldown 20, count 4, auto false and frequency
        // 10.
        cooldown = DictionaryConvert.floatValue(parameters, "cooldown", 20);

        count = DictionaryConvert.intValue(parameters, "count", 4);

        list = new List<string>();

        List<object> poolEntries = DictionaryConvert.listValue<string, object>(parameters, "list");

        // Each pool entry is cast to string as it is enumerated, so a non-string entry throws
        // InvalidCastException.
        foreach (string item in poolEntries)
        {
            list.Add(item);
        }

        auto = DictionaryConvert.boolValue(parameters, "auto", false);

        frequency = DictionaryConvert.floatValue(parameters, "frequency", 10);
    }

    /// <summary>
    /// 每秒补充能量
    /// </summary>
    public float cooldown { get; private set; }


    /// <summary>
    /// 抽取个数
    /// </summary>
    public int count { get; private set; }

    /// <summary>
    /// 池子
    /// </summary>
    public List<string> list { get; private set; }


    /// <summary>
    /// 自动抽取
    /// </summary>
    public bool auto { get; private set; }

    /// <summary>
    /// 间隔抽取
    /// </summary>
    public float frequency { get; private set; }

}

public class BuffEnergyData
{
    public BuffEnergyData(Dictionary<string, object> parameters)
    {

        // start has no explicit default here, unlike max (10) and replyTime (1).
        start = DictionaryConvert.intValue(parameters, "start");

        max = DictionaryConvert.intValue(parameters, "max", 10);

        replyTime = DictionaryConvert.floatValue(parameters, "replyTime", 1);
    }

    /// <summary>
    /// 初始能量
    /// </summary>
    public int start { get; private set; }


    /// <summary>
    /// 最大能量
    /// </summary>
    public int max { get; private set; }

    public float replyTime { get; private set; }

}

public class BuffData
{

    public BuffData(string key, Dictionary<string, object> parameters)
    {

        this.key = key;

        name = DictionaryConvert.stringValue(parameters, "name");

        energy = DictionaryConvert.intValue(parameters, "energy", 0);

        // position is a bool flag, read with false as default.
        position = DictionaryConvert.boolValue(parameters, "position", default(bool));

        className = DictionaryConvert.stringValue(parameters, "class");

        // The buff's parameter dictionary is kept as is, so the class named by className can read
        // its own settings.
        config = DictionaryConvert.dictionaryValue(parameters, "config");

    }

    /// <summary>
    /// 效果唯一标示
    /// </summary>
    public string key { get; private set; }

    /// <summary>
    /// 效果名字
    /// </summary>
    public string name { get; private set; }

    /// <summary>
    /// 消耗能量
    /// </summary>
    public int energy { get; private set; }

    /// <summary>
    /// 默认位置
    /// </summary>
    public bool position { get; private set; }

    /// <summary>
    /// 实现的类名
    /// </summary>
    public string className { get; private set; }

    /// <summary>
    /// 具体配置参数
    /// </summary>
    public Dictionary<string, object> config { get; private set; }

}


public class BuffObject
{
    public BuffData data;

    public int evadeCount;

    /// <summary>
    /// 是否使用
    /// </summary>
    public bool used;

    public BuffProtocol protocol;

    public BuffObject(BuffData data)
    {
        this.data = data;

        // The protocol starts with only the key set; position and timestamp stay at their defaults
        // until the caller assigns them.
        protocol = new BuffProtocol();

        protocol.key = this.data.key;
    }
}

public class BuffProtocol
{
    /// <summary>
    /// 唯一标示
    /// </summary>
    public string key;

    /// <summary>
    /// 位置
    /// </summary>
    public Vector3 position;


    /// <summary>
    /// 时间
    /// </summary>
    public float timestamp;

    /// <summary>
    /// 后置删除
    /// </summary>
    public bool deleteLater;

    public BuffProtocol()
    {
    }


    /// <summary>
    /// Layout is the key through StringConvert, then x and y as signed 16-bit values with factor 1,
    /// then timestamp as an unsigned 16-bit value with factor 100. z and deleteLater are not
    /// written.
    /// </summary>
    public byte[] writeBytes()
    {
        MemoryStream stream = new MemoryStream();

        BinaryWriter writer = new BinaryWriter(stream);

        StringConvert.writeString(writer, key);

        writer.Write(ProtocolConvert.toProShort(position.x, 1));

        writer.Write(ProtocolConvert.toProShort(position.y, 1));

        writer.Write(ProtocolConvert.toProUShort(timestamp, 100));

        byte[] bytes = stream.ToArray();

        stream.Close();

        writer.Close();

        return bytes;
    }

    /// <summary>
    /// Fields must be read in the same order writeBytes writes them. The Vector3(x, y) constructor
    /// sets z to 0, and deleteLater keeps its current value.
    /// </summary>
    public void readBytes(byte[] bytes)
    {
        MemoryStream stream = new MemoryStream(bytes);

        BinaryReader reader = new BinaryReader(stream);

        key = StringConvert.readString(reader);

        float x = ProtocolConvert.toProFloat(reader.ReadInt16(), 1);

        float y = ProtocolConvert.toProFloat(reader.ReadInt16(), 1);

        position = new Vector3(x, y);

        timestamp = ProtocolConvert.toProFloat(reader.ReadUInt16(), 100);

        stream.Close();

        reader.Close();
    }

}

internal sealed class BuffDataHandler : DataHandler<BuffDataHandler, Dictionary<string, object>>
{
    public BuffSelectData selectData { get; private set; }
    public BuffEnergyData energyData { get; private set; }

    public ExtendList<BuffData> buffDatas { get; private set; }

    /// <summary>
    /// 默认数据
    /// </summary>
    public GamePlay.BattleUnitData unitData { get; private set; }

    public float networkDelay = 1;

    public BuffDataHandler() : base()
    {
        _tableName = "buff";

        _configRelativeURL = "buff.json";

        buffDatas = new ExtendList<BuffData>();

        // Only config is loaded here; this handler loads no user data in its constructor.
        LoadConfig();

    }

    protected override void OnLoadConfig()
    {
        base.OnLoadConfig();

        selectData = new BuffSelectData(DictionaryConvert.dictionaryValue(_config, "select"));

        energyData = new BuffEnergyData(DictionaryConvert.dictionaryValue(_config, "energy"));

        // Clearing first makes a config reload replace the buff list instead of appending
        // duplicates.
        buffDatas.Clear();

        foreach (KeyValuePair<string, object> data in DictionaryConvert.dictionaryValue(_config, "buff"))
        {
            buffDatas.Add(new BuffData(data.Key, data.Value.toDictionary()));
        }

        unitData = new GamePlay.BattleUnitData();

        // unitData reads from the whole config, not from one section.
        unitData.loadData(_config);
    }

    public List<BuffObject> getCurrentBuffObjects(List<string> keys)
    {
        List<BuffObject> datas = new List<BuffObject>();

        // Results follow the order of buffDatas, not of keys. Keys with no definition are skipped,
        // and a key repeated in keys still yields one object.
        List<BuffData> matchedDatas = buffDatas.FindAll(x =>
        {
            return keys.Contains(x.key);
        });

        foreach (var data in matchedDatas)
        {
            datas.Add(new BuffObject(data));
        }

        return datas;
    }
    public BuffData getBuffData(string key)
    {
        // A linear scan returns the first definition whose key matches, or null when none does.
        foreach (BuffData data in buffDatas.ToArray)
        {
            if (StringConvert.equals(data.key, key))
            {
                return data;
            }
        }

        return null;
    }
}
