/*
 * Battle UI messages turn their fields into bytes with BinaryWriter and back with BinaryReader.
 * The header goes out through prepareWriteBytes and the body through writeBytes. readBytes fills
 * only the body, through the subclass's read override. Each subclass writes its fields in one
 * fixed order and reads them back in that same order with the same widths, so sender and receiver
 * must agree on the class and on that order. Changing a field's type or position in one method
 * without the other shifts every later value.
 */
using System.IO;

/// <summary>
/// A battle UI operation the operator sends to the observer (ProtocolUtils' operator ids): the
/// header is the operator id and the protocol id, the body the operation's values. The plain
/// class carries no value; ProtocolUtils picks the class by name plus "Protocol".
/// </summary>
public class BUIProtocol
{
    public byte operatorId;
    public ushort id;
    /// <summary>
    /// A protocol of ProtocolUtils.buiProtocolList is dropped after it is sent.
    /// </summary>
    public bool deleteLater;

    public object shallowCopy()
    {
        // MemberwiseClone copies each field, so value fields are independent in the copy, while a
        // list field such as objs stays the same list object in both.
        return MemberwiseClone();
    }

    public void prepareWriteBytes(BinaryWriter writer)
    {
        // The header is 3 bytes: operatorId as 1 byte, then id as 2 bytes, which BinaryWriter
        // writes in little-endian order.
        writer.Write(operatorId);
        writer.Write(id);
    }

    public byte[] writeBytes()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // Only write is called here, not prepareWriteBytes, so the result holds just the body; for
        // a BUIIntProtocol that is 4 bytes.
        write(writer);
        // The bytes are taken with ToArray before the stream is closed.
        byte[] bytes = stream.ToArray();
        stream.Close();
        writer.Close();
        return bytes;
    }

    public void readBytes(BinaryReader reader)
    {
        // Only the body is read, so the reader must already stand just past the header.
        read(reader);
    }

    /// <summary>
    /// The base write adds nothing, so a plain BUIProtocol has an empty body.
    /// </summary>
    protected virtual void write(BinaryWriter writer)
    {
    }

    protected virtual void read(BinaryReader reader)
    {
    }
}

public class BUIBoolProtocol : BUIProtocol
{
    public bool boolObject;

    protected override void write(BinaryWriter writer) { writer.Write(boolObject); }

    protected override void read(BinaryReader reader) { boolObject = reader.ReadBoolean(); }
}

public class BUIByteProtocol : BUIProtocol
{
    public byte byteObject;

    protected override void write(BinaryWriter writer) { writer.Write(byteObject); }

    protected override void read(BinaryReader reader) { byteObject = reader.ReadByte(); }
}

public class BUIShortProtocol : BUIProtocol
{
    public short shortObject;

    protected override void write(BinaryWriter writer) { writer.Write(shortObject); }

    protected override void read(BinaryReader reader) { shortObject = reader.ReadInt16(); }
}

public class BUIIntProtocol : BUIProtocol
{
    public int intObject;

    protected override void write(BinaryWriter writer) { writer.Write(intObject); }

    protected override void read(BinaryReader reader) { intObject = reader.ReadInt32(); }
}

public class BUIFloatProtocol : BUIProtocol
{
    public float floatObject;

    protected override void write(BinaryWriter writer) { writer.Write(floatObject); }

    protected override void read(BinaryReader reader) { floatObject = reader.ReadSingle(); }
}

public class ResourceUIProtocol : BUIProtocol
{
    public int score;
    public int gold;
    public bool newRecord;

    protected override void write(BinaryWriter writer)
    {
        // The body is 9 bytes: score 4, gold 4 and newRecord 1, read back in the same order.
        writer.Write(score);
        writer.Write(gold);
        writer.Write(newRecord);
    }

    protected override void read(BinaryReader reader)
    {
        score = reader.ReadInt32();
        gold = reader.ReadInt32();
        newRecord = reader.ReadBoolean();
    }
}

/// <summary>
/// type is an AttackUI.FuelNodeType.
/// </summary>
public class InitFuelProtocol : BUIProtocol
{
    public int type;
    public float fuel;
    public float animePercent;

    protected override void write(BinaryWriter writer)
    {
        // The body is 12 bytes: an int and two floats.
        writer.Write(type);
        writer.Write(fuel);
        writer.Write(animePercent);
    }

    protected override void read(BinaryReader reader)
    {
        type = reader.ReadInt32();
        fuel = reader.ReadSingle();
        animePercent = reader.ReadSingle();
    }
}

/// <summary>
/// type is an AttackUI.FuelNodeType.
/// </summary>
public class UpdateFuelProtocol : BUIProtocol
{
    public int type;
    public float percent;

    protected override void write(BinaryWriter writer)
    {
        writer.Write(type);
        writer.Write(percent);
    }

    protected override void read(BinaryReader reader)
    {
        type = reader.ReadInt32();
        percent = reader.ReadSingle();
    }
}

public class InitEventProtocol : BUIProtocol
{
    public byte type;
    public float delay;
    public byte color;

    protected override void write(BinaryWriter writer)
    {
        // type and color take 1 byte each around the 4-byte delay, 6 bytes in all.
        writer.Write(type);
        writer.Write(delay);
        writer.Write(color);
    }

    protected override void read(BinaryReader reader)
    {
        type = reader.ReadByte();
        delay = reader.ReadSingle();
        color = reader.ReadByte();
    }
}

public class EventRewardStartByEventProtocol : BUIProtocol
{
    public byte eventType;
    public ExtendList<BattleRewardRewardObject> objs;

    protected override void write(BinaryWriter writer)
    {
        writer.Write(eventType);
        // The count goes out as one byte, so the list must hold at most 255 entries for the reader
        // to rebuild the same list; two objects make a body of 1 + 1 + 2 × 10 = 22 bytes.
        writer.Write((byte)objs.Count);
        foreach (BattleRewardRewardObject obj in objs.ToArray)
        {
            // Each object takes 10 bytes (type 1, id 1, rate 4, count 4); its reward flag is not
            // sent, so objects built by read have reward false.
            writer.Write(obj.type);
            writer.Write(obj.id);
            writer.Write(obj.rate);
            writer.Write(obj.count);
        }
    }

    protected override void read(BinaryReader reader)
    {
        eventType = reader.ReadByte();
        objs = new ExtendList<BattleRewardRewardObject>();
        int count = reader.ReadByte();
        for (int i = 0; i < count; ++i)
        {
            BattleRewardRewardObject obj = new BattleRewardRewardObject();
            obj.type = reader.ReadByte();
            obj.id = reader.ReadByte();
            obj.rate = reader.ReadSingle();
            obj.count = reader.ReadSingle();
            objs.Add(obj);
        }
    }
}

public class EventRewardRewardProtocol : BUIProtocol
{
    public byte rewardId;
    public float count;

    protected override void write(BinaryWriter writer)
    {
        writer.Write(rewardId);
        writer.Write(count);
    }

    protected override void read(BinaryReader reader)
    {
        rewardId = reader.ReadByte();
        count = reader.ReadSingle();
    }
}

/// <summary>
/// A health bar of the observer's battle UI: operatorType 1 shows or updates the bar of kind
/// nameId (ProgressNodeObject.NameId*), 2 removes it. The body repeats the id, which tells the
/// bars apart on the observer.
/// </summary>
public class LivesDisplayProtocol : BUIProtocol
{
    public int operatorType;
    public byte nameId;
    public bool visible;
    public float opacity;
    public float x;
    public float y;

    protected override void write(BinaryWriter writer)
    {
        // The id is written again at the start of the body, and read then overwrites the header's
        // id with it; the body is 17 bytes.
        writer.Write(id);
        // operatorType is an int narrowed to one byte, and read widens it back; the values 1 and 2
        // survive the round trip.
        writer.Write((byte)operatorType);
        writer.Write(nameId);
        writer.Write(visible);
        writer.Write(opacity);
        writer.Write(x);
        writer.Write(y);
    }

    protected override void read(BinaryReader reader)
    {
        id = reader.ReadUInt16();
        operatorType = reader.ReadByte();
        nameId = reader.ReadByte();
        visible = reader.ReadBoolean();
        opacity = reader.ReadSingle();
        x = reader.ReadSingle();
        y = reader.ReadSingle();
    }
}

public class FriendNodeUpdateStageProtocol : BUIProtocol
{
    public int prevStage;
    public int stage;
    public bool reward;

    protected override void write(BinaryWriter writer)
    {
        // The body is 9 bytes: two ints and a bool.
        writer.Write(prevStage);
        writer.Write(stage);
        writer.Write(reward);
    }

    protected override void read(BinaryReader reader)
    {
        prevStage = reader.ReadInt32();
        stage = reader.ReadInt32();
        reward = reader.ReadBoolean();
    }
}
