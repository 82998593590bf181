using System.IO;
using GamePlay;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Network state of a battle node in the operator and observer modes. The operator's node raises
/// a dirty flag when a value changes; every UpdateFrequency seconds the operator writes the
/// position and the changed values, and the observer reads them onto its own copy of the node.
/// ProtocolUtils picks the class by the node class's name plus "Protocol".
/// </summary>
public class INodeProtocol
{
    /// <summary>
    /// Seconds between two updates sent by the operator; the observer spreads a move over it.
    /// </summary>
    public static float UpdateFrequency = 0.1f;

    public INode node;
    public byte classId;
    public ushort id;
    /// <summary>
    /// True between onEnable and onDisable: the protocol is sent and received.
    /// </summary>
    public bool needUpdate;

    public bool parentDirty;
    public bool scaleXDirty;
    public bool scaleYDirty;
    public bool rotationDirty;
    public bool zOrderDirty;
    public bool visibleDirty;
    public bool cascadeColorEnabledDirty;
    public bool cascadeOpacityEnabledDirty;
    public bool colorDirty;
    public bool anchorPointDirty;
    public bool frameNameDirty;
    public bool fontNameDirty;
    public bool strDirty;
    public bool fontSizeDirty;
    public bool boxDirty;
    public bool fillColorDirty;
    public bool particleNameDirty;

    public virtual object shallowCopy()
    {
        return MemberwiseClone();
    }

    /// <summary>
    /// Registers the protocol under id; 0 takes the next free id. Every value is marked dirty so
    /// the first message carries the whole state.
    /// </summary>
    public void onEnable(ushort id)
    {
        this.id = id == 0 ? Director.INodeProtocolID++ : id;
        needUpdate = true;
        parentDirty = scaleXDirty = scaleYDirty = rotationDirty = zOrderDirty = visibleDirty = true;
        cascadeColorEnabledDirty = cascadeOpacityEnabledDirty = colorDirty = anchorPointDirty = true;
        frameNameDirty = fontNameDirty = strDirty = fontSizeDirty = boxDirty = fillColorDirty = particleNameDirty = true;
        SingletonData<ProtocolUtils>.Instance.nodeProtocols[this.id] = this;
    }

    /// <summary>
    /// Unregisters the protocol; its id is sent as removed with the next update.
    /// </summary>
    public void onDisable()
    {
        if (!needUpdate)
        {
            return;
        }
        needUpdate = false;
        SingletonData<ProtocolUtils>.Instance.nodeProtocols.Remove(id);
        SingletonData<ProtocolUtils>.Instance.nodeRemoveProtocols.Add(id);
    }

    /// <summary>
    /// Header read by ObserverRule: class id and protocol id.
    /// </summary>
    public virtual void prepareWriteBytes(BinaryWriter writer)
    {
        writer.Write(classId);
        writer.Write(id);
    }

    /// <summary>
    /// Body: x and y, then for each value a flag and, if it changed, the value. The flags are
    /// cleared.
    /// </summary>
    public byte[] writeBytes()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(node.position.x);
        writer.Write(node.position.y);
        if (write(writer, ref parentDirty))
        {
            writer.Write(node.parentExist && node.parent.protocol != null ? node.parent.protocol.id : (ushort)0);
        }
        if (write(writer, ref scaleXDirty)) writer.Write(node.scaleX);
        if (write(writer, ref scaleYDirty)) writer.Write(node.scaleY);
        if (write(writer, ref rotationDirty)) writer.Write(node.rotation);
        if (write(writer, ref zOrderDirty)) writer.Write(node.zOrder);
        if (write(writer, ref visibleDirty)) writer.Write(node.visible);
        if (write(writer, ref cascadeColorEnabledDirty)) writer.Write(node.cascadeColorEnabled);
        if (write(writer, ref cascadeOpacityEnabledDirty)) writer.Write(node.cascadeOpacityEnabled);
        if (write(writer, ref colorDirty)) writeColor(writer, node.color);
        if (write(writer, ref anchorPointDirty))
        {
            writer.Write(node.anchorPoint.x);
            writer.Write(node.anchorPoint.y);
        }
        writeNode(writer);
        byte[] bytes = stream.ToArray();
        stream.Close();
        writer.Close();
        return bytes;
    }

    public void readBytes(BinaryReader reader)
    {
        node.observerTransform(new Vector3(reader.ReadSingle(), reader.ReadSingle()));
        if (reader.ReadBoolean())
        {
            INodeProtocol parent = SingletonData<ProtocolUtils>.Instance.getINodeProtocolById(reader.ReadUInt16());
            if (parent != null && parent.node != node.parent)
            {
                if (node.parentExist)
                {
                    node.parent.removeChild(node, false);
                }
                parent.node.addChild(node, node.zOrder);
            }
        }
        if (reader.ReadBoolean()) node.scaleX = reader.ReadSingle();
        if (reader.ReadBoolean()) node.scaleY = reader.ReadSingle();
        if (reader.ReadBoolean()) node.rotation = reader.ReadSingle();
        if (reader.ReadBoolean()) node.zOrder = reader.ReadInt32();
        if (reader.ReadBoolean()) node.visible = reader.ReadBoolean();
        if (reader.ReadBoolean()) node.cascadeColorEnabled = reader.ReadBoolean();
        if (reader.ReadBoolean()) node.cascadeOpacityEnabled = reader.ReadBoolean();
        if (reader.ReadBoolean()) node.color = readColor(reader);
        if (reader.ReadBoolean()) node.anchorPoint = new Vector2(reader.ReadSingle(), reader.ReadSingle());
        readNode(reader);
    }

    /// <summary>
    /// Values of the node's own class, after the common ones.
    /// </summary>
    protected virtual void writeNode(BinaryWriter writer)
    {
    }

    protected virtual void readNode(BinaryReader reader)
    {
    }

    protected static bool write(BinaryWriter writer, ref bool dirty)
    {
        bool value = dirty;
        writer.Write(value);
        dirty = false;
        return value;
    }

    protected static void writeColor(BinaryWriter writer, Color color)
    {
        writer.Write(color.r);
        writer.Write(color.g);
        writer.Write(color.b);
        writer.Write(color.a);
    }

    protected static Color readColor(BinaryReader reader)
    {
        return new Color(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }
}

public class CCNodeProtocol : INodeProtocol
{
}

public class CCSpriteProtocol : CCNodeProtocol
{
    protected override void writeNode(BinaryWriter writer)
    {
        if (write(writer, ref frameNameDirty)) writer.Write(((CCSprite)node).frameName ?? "");
    }

    protected override void readNode(BinaryReader reader)
    {
        if (reader.ReadBoolean()) ((CCSprite)node).frameName = reader.ReadString();
    }
}

public class CCLabelTTFProtocol : CCNodeProtocol
{
    protected override void writeNode(BinaryWriter writer)
    {
        CCLabelTTF label = (CCLabelTTF)node;
        if (write(writer, ref fontNameDirty)) writer.Write(label.fontName ?? "");
        if (write(writer, ref strDirty)) writer.Write(label.str ?? "");
        if (write(writer, ref fontSizeDirty)) writer.Write(label.fontSize);
    }

    protected override void readNode(BinaryReader reader)
    {
        CCLabelTTF label = (CCLabelTTF)node;
        if (reader.ReadBoolean()) label.fontName = reader.ReadString();
        if (reader.ReadBoolean()) label.str = reader.ReadString();
        // The setter stores five times its value, and the getter that was written returns that.
        if (reader.ReadBoolean()) label.fontSize = reader.ReadInt32() / 5;
    }
}

public class CCNodeColorProtocol : CCNodeProtocol
{
    protected override void writeNode(BinaryWriter writer)
    {
        CCNodeColor nodeColor = (CCNodeColor)node;
        if (write(writer, ref boxDirty))
        {
            writer.Write(nodeColor.box.x);
            writer.Write(nodeColor.box.y);
            writer.Write(nodeColor.box.width);
            writer.Write(nodeColor.box.height);
        }
        if (write(writer, ref fillColorDirty)) writeColor(writer, nodeColor.fillColor);
    }

    protected override void readNode(BinaryReader reader)
    {
        CCNodeColor nodeColor = (CCNodeColor)node;
        if (reader.ReadBoolean()) nodeColor.box = new Rect(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        if (reader.ReadBoolean()) nodeColor.fillColor = readColor(reader);
    }
}

public class CCParticleSystemProtocol : CCNodeProtocol
{
    protected override void writeNode(BinaryWriter writer)
    {
        if (write(writer, ref particleNameDirty)) writer.Write(((CCParticleSystem)node).particleName ?? "");
    }

    protected override void readNode(BinaryReader reader)
    {
        if (reader.ReadBoolean()) ((CCParticleSystem)node).particleName = reader.ReadString();
    }
}

/// <summary>
/// A skeleton animation's protocol: the header adds the skeleton's name id, and the body the
/// track changes made since the last update.
/// </summary>
public class SpineProtocol : INodeProtocol
{
    public ExtendList<SpineAnimeProtocol> animeProtocols = new ExtendList<SpineAnimeProtocol>();

    public override object shallowCopy()
    {
        SpineProtocol copy = (SpineProtocol)MemberwiseClone();
        copy.animeProtocols = new ExtendList<SpineAnimeProtocol>();
        return copy;
    }

    public override void prepareWriteBytes(BinaryWriter writer)
    {
        base.prepareWriteBytes(writer);
        string name = ((SkeletonAnimation)node).skeletonDataAsset.spineName;
        ProtocolUtils utils = SingletonData<ProtocolUtils>.Instance;
        ushort nameId;
        if (!utils.spineAnimeMap1.TryGetValue(name, out nameId))
        {
            nameId = (ushort)(utils.spineAnimeMap1.Count + 1);
            utils.spineAnimeMap1[name] = nameId;
            utils.spineAnimeMap2[nameId] = name;
        }
        writer.Write(nameId);
    }

    protected override void writeNode(BinaryWriter writer)
    {
        writer.Write((byte)animeProtocols.Count);
        foreach (SpineAnimeProtocol anime in animeProtocols.ToArray)
        {
            writer.Write((byte)anime.type);
            writer.Write(anime.trackIndex);
            writer.Write(anime.animationId);
            writer.Write(anime.loop);
        }
        animeProtocols.Clear();
    }

    protected override void readNode(BinaryReader reader)
    {
        SkeletonAnimation sa = (SkeletonAnimation)node;
        int count = reader.ReadByte();
        for (int i = 0; i < count; ++i)
        {
            int type = reader.ReadByte();
            int trackIndex = reader.ReadByte();
            byte animationId = reader.ReadByte();
            bool loop = reader.ReadBoolean();
            if (type == 1)
            {
                foreach (var pair in sa.skeletonDataAsset.animeMap1)
                {
                    if (pair.Value == animationId)
                    {
                        sa.setAnimationForTrack(trackIndex, pair.Key, loop);
                        break;
                    }
                }
            }
            else if (type == 2)
            {
                sa.clearTrack(trackIndex);
            }
            else
            {
                sa.clearTracks();
            }
        }
    }
}

/// <summary>
/// One track change of a skeleton animation: type 1 sets an animation, 2 clears a track, 3
/// clears all tracks.
/// </summary>
public class SpineAnimeProtocol
{
    public int type;
    public byte trackIndex;
    public byte animationId;
    public bool loop;
}

/// <summary>
/// A move the observer spreads over one update period: to position, by offset.
/// </summary>
public class ObserverPosition
{
    public Vector3 position;
    public Vector3 offset;
    public float delay;
    public float currentDelay;

    public ObserverPosition(Vector3 position, Vector3 offset)
    {
        this.position = position;
        this.offset = offset;
        delay = INodeProtocol.UpdateFrequency;
        currentDelay = delay;
    }
}
