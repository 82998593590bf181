/*
 * Builds and keeps the per-battle protocol objects that record node and UI operations, and
 * provides a GZip codec that puts a length prefix in front of byte buffers. At init, lookup tables
 * map node class names to shared INodeProtocol templates with sequential class ids, and map
 * operator ids to BUIProtocol templates; lookups hand out whatever shallowCopy returns for a
 * template. The addUIOperator methods, most of them gated on the Director being in Operator mode,
 * get or create one protocol per operator id, stamp it with a running id and fill in its fields.
 * battleClear empties the per-battle dictionaries, lists and counters but keeps the templates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.IO;
using System.IO.Compression;
using System.Linq;
using Spine.Unity;


public class ProtocolUtils: SingletonData<ProtocolUtils>
{

    /// <summary>
    /// Operator ids, used as keys into _preloadBUIProtocols by OnInitBUIProtocol; the values run
    /// from 1 to 26, so they fit in the byte keys.
    /// </summary>
    public const byte ShipStartAnimation = 1;
    public const byte ShipStopAnimation = 2;
    public const byte HeroStartAnimation = 3;
    public const byte HeroAttackedEffect = 4;
    public const byte HeroNodeUpdateAnimation = 5;
    public const byte PickupGoldAnimation = 6;
    public const byte ResourceUI = 7;
    public const byte InitFuel = 8;
    public const byte UpdateFuel = 9;
    public const byte FullFuelAnimation = 10;
    public const byte InitEvent = 11;
    public const byte ResetEvent = 12;
    public const byte EventStartAnimation = 13;
    public const byte EventRewardStartByEvent = 14;
    public const byte EventRewardChangeByEvent = 15;
    public const byte EventRewardStopByEvent = 16;
    public const byte EventRewardReward = 17;
    public const byte EventRewardStart = 18;
    public const byte EventRewardStop = 19;
    public const byte EventRewardChange = 20;
    public const byte LivesDisplay = 21;
    public const byte FriendNodeShowAnimation = 22;
    public const byte FriendNodeUpdatePercentage = 23;
    public const byte FriendNodeUpdateStage = 24;
    public const byte ShipBgEnd = 25;
    public const byte BattleState = 26;

    #region Compress

    /// <summary>
    /// The output is a 4-byte header holding the uncompressed length, written with BitConverter in
    /// platform byte order, followed by the GZip data. For example, a 100-byte input gives bytes
    /// 0..3 that decode to 100, then the compressed stream. Decompress reads this same layout.
    /// </summary>
    public static byte[] Compress(byte[] buffer)
    {
        try
        {
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true so that ms stays readable after zip.Close(). Close is what writes
            // the last GZip block and footer, so reading ms before it would give a truncated
            // stream.
            GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true);
            zip.Write(buffer, 0, buffer.Length);
            zip.Close();

            ms.Position = 0;
            byte[] compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            byte[] gzBuffer = new byte[compressed.Length + 4];
            Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
            return gzBuffer;
        }
        catch (Exception e)
        {
            // Every failure, including a null buffer, reaches the caller as a plain Exception
            // whose message is the inner exception's text.
            throw new Exception(e.ToString());
        }
    }

    /// <summary>
    /// Reads the declared length from the first 4 bytes, copies the rest into a stream and inflates
    /// at most that many bytes in chunks of 4096. If the GZip data ends early, the result is
    /// shorter than declared, and inflated data past the declared length is never read. A length of
    /// 0 gives an empty array, and an input shorter than 4 bytes fails in ToInt32 and is rethrown
    /// wrapped.
    /// </summary>
    public static byte[] Decompress(byte[] gzBuffer)
    {
        try
        {
            MemoryStream ms = new MemoryStream();
            int length = BitConverter.ToInt32(gzBuffer, 0);
            // A header of FF FF FF FF reads as -1 and is rejected here, before any inflating
            // starts.
            if (length < 0)
            {
                throw new InvalidDataException("Invalid decompressed length: " + length);
            }
            ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

            ms.Position = 0;
            GZipStream zip = new GZipStream(ms, CompressionMode.Decompress);
            MemoryStream output = new MemoryStream();
            byte[] chunk = new byte[4096];
            int remaining = length;
            while (remaining > 0)
            {
                // Capping each read at remaining keeps the output within the declared length: for
                // 5000 it reads up to 4096 bytes, then up to 904.
                int read = zip.Read(chunk, 0, Math.Min(chunk.Length, remaining));
                // A read of 0 means the GZip stream is exhausted, so the loop stops and returns
                // what it has so far.
                if (read <= 0)
                {
                    break;
                }
                output.Write(chunk, 0, read);
                remaining -= read;
            }
            return output.ToArray();
        }
        catch (Exception e)
        {
            throw new Exception(e.ToString());
        }
    }

    #endregion

    #region Node

    /// <summary>
    /// Maps each node class name to the template of its group; every name in one group points to
    /// the same instance. nodeProtocols and nodeRemoveProtocols are per-battle and are emptied by
    /// nodeClear, while this table survives.
    /// </summary>
    Dictionary<string, INodeProtocol> _inodeProtocols;
    public Dictionary<ushort, INodeProtocol> nodeProtocols { get; private set; }
    public ExtendList<ushort> nodeRemoveProtocols;

    /// <summary>
    /// Maps a classId to the key of its protocol group (e.g. "CCSprite"), which is the reverse of
    /// the classId assignment in OnInitINodeProtocol.
    /// </summary>
    public Dictionary<ushort, string> classNames;

    private void OnInitINode()
    {
        nodeProtocols = new Dictionary<ushort, INodeProtocol>();
        _inodeProtocols = new Dictionary<string, INodeProtocol>();
        nodeRemoveProtocols = new ExtendList<ushort>();
        classNames = new Dictionary<ushort, string>();

        OnInitINodeProtocol();
    }

    /// <summary>
    /// For each group key K, the type named K + "Protocol" is resolved by Type.GetType and
    /// instantiated once, so "Spine" resolves to SpineProtocol. Class ids 1..6 follow the table's
    /// enumeration order. A type name that does not resolve makes CreateInstance throw during init.
    /// </summary>
    private void OnInitINodeProtocol()
    {
        Dictionary<string, string[]> protocols = new Dictionary<string, string[]>() {
            {"CCNode",new string[]{"CCNode", "UnitNode", "ItemNode", "GunFireNode", "EffectSkeletonAnimation", "TheSingerSkillNode", "RankHeadNode", "BaseScene", "BattleScene", "BaseNode", "BattleNode"}},
            {"CCSprite",new string[]{"CCSprite"}},
            {"CCLabelTTF",new string[]{"CCLabelTTF"}},
            {"CCNodeColor",new string[]{"CCNodeColor"}},
            {"CCParticleSystem",new string[]{"CCParticleSystem"}},
            {"Spine", new string[]{"SkeletonAnimation"}},
        };
        byte classId = 1;//nodeProtocol的classId
        foreach (var pair in protocols)
        {
            string protocolClassName = pair.Key;
            INodeProtocol nodeProtocol = Activator.CreateInstance(System.Type.GetType(protocolClassName+"Protocol")) as INodeProtocol;
            nodeProtocol.classId = classId;

            foreach (string className in pair.Value)
            {
                // Group members share one template, so "UnitNode" and "BattleScene" both resolve
                // to the CCNode group's instance and its classId.
                _inodeProtocols[className] = nodeProtocol;
            }
            classNames[classId] = protocolClassName;
            ++classId;
        }
    }


    /// <summary>
    /// Only the per-battle node collections are reset; _inodeProtocols and classNames stay filled
    /// for the next battle.
    /// </summary>
    private void nodeClear(){
        nodeProtocols.Clear();
        nodeRemoveProtocols.Clear();
    }

    /// <summary>
    /// Returns the shallowCopy of the group template for a node class name, so callers do not
    /// modify the shared template; unknown names give null.
    /// </summary>
    public INodeProtocol getINodeProtocol(string name){
        INodeProtocol nodeProtocol;
        if(_inodeProtocols.TryGetValue(name, out nodeProtocol)){
            return nodeProtocol.shallowCopy() as INodeProtocol;
        }
        return null;
    }

    /// <summary>
    /// Unlike getINodeProtocol, this returns the stored instance itself, not a copy, or null if the
    /// id is absent.
    /// </summary>
    public INodeProtocol getINodeProtocolById(ushort id){
        INodeProtocol nodeProtocol;
        if(nodeProtocols.TryGetValue(id, out nodeProtocol)){
            return nodeProtocol;
        }
        return null;
    }

    #endregion

    #region  Spine

    public Dictionary<string, ushort> spineAnimeMap1 { get; private set; }
    public Dictionary<ushort, string> spineAnimeMap2 { get; private set; }

    private void OnInitSpine()
    {
        spineAnimeMap1 = new Dictionary<string, ushort>();
        spineAnimeMap2 = new Dictionary<ushort, string>();

        animeMap1 = new Dictionary<string, Dictionary<string, byte>>();
        animeMap2 = new Dictionary<string, Dictionary<byte, string>>();
    }


    public Dictionary<string, byte> getAnimeMap1(string name, SkeletonDataAsset sa)
    {
        return null;
    }

    public Dictionary<byte, string> getAnimeMap2(string name, SkeletonDataAsset sa)
    {
        return null;
    }

    /// <summary>
    /// Numbers a skeleton's animations 1, 2, 3… in the order of its Animations list and stores
    /// name→number and number→name under the given key. A repeat call for the same name replaces
    /// both maps.
    /// </summary>
    private void getAnimeMap(string name, SkeletonDataAsset sa)
    {
        Dictionary<string, byte> map1 = new Dictionary<string, byte>();
        Dictionary<byte, string> map2 = new Dictionary<byte, string>();
        byte count = 1;
        foreach (Spine.Animation anime in sa.GetSkeletonData(false).Animations)
        {
            map1[anime.Name] = count;
            map2[count] = anime.Name;
            ++count;
        }

        animeMap1[name] = map1;
        animeMap2[name] = map2;
    }
    /// <summary>
    /// Logs the sizes before emptying; the two animeMap tables are cleared, while spineAnimeMap1/2
    /// are not touched.
    /// </summary>
    private void spineClear()
    {
        Debug.Log("spineClear.animeMap1:"+this.animeMap1.Count);
        Debug.Log("spineClear.animeMap2:"+this.animeMap2.Count);

        animeMap1.Clear();
        animeMap2.Clear();
    }

    Dictionary<string, Dictionary<string, byte>> animeMap1;
    Dictionary<string, Dictionary<byte, string>> animeMap2;

    #endregion

    #region ui
    
    /// <summary>
    /// _preloadBUIProtocols holds one template per operator id. buiProtocols holds this battle's
    /// live instance per operator id, and buiProtocolList collects the LivesDisplay instances,
    /// which are never cached by operator id.
    /// </summary>
    Dictionary<byte, BUIProtocol> _preloadBUIProtocols;
    public Dictionary<byte, BUIProtocol> buiProtocols { get; private set; }
    public ExtendList<BUIProtocol> buiProtocolList { get; private set; }

    /// <summary>
    /// _buiProtocolId is the next id to hand out and starts at 1; _maxBUIProtocolId is the most
    /// recently handed-out id, and 0 means none yet this battle.
    /// </summary>
    private ushort _maxBUIProtocolId;
    private ushort _buiProtocolId = 1;

    private void OnInitUI()
    {
        _preloadBUIProtocols = new Dictionary<byte, BUIProtocol>();
        buiProtocols = new Dictionary<byte, BUIProtocol>();
        buiProtocolList = new ExtendList<BUIProtocol>();
        OnInitBUIProtocol();
    }

    /// <summary>
    /// Unlike node groups, each operator id gets its own instance of its group's type, because
    /// operatorId is stored on the instance. The "BUIInt" group lists no ids, so it creates no
    /// templates.
    /// </summary>
    private void OnInitBUIProtocol()
    {
        Dictionary<string, byte[]> protocols = new Dictionary<string, byte[]>() {
            {"BUI", new byte[]{ProtocolUtils.ShipStartAnimation, ProtocolUtils.ShipStopAnimation, ProtocolUtils.HeroStartAnimation, ProtocolUtils.PickupGoldAnimation, ProtocolUtils.FullFuelAnimation, ProtocolUtils.ResetEvent, ProtocolUtils.HeroAttackedEffect, ProtocolUtils.EventRewardStopByEvent, ProtocolUtils.EventRewardStart, ProtocolUtils.EventRewardStop} },
            {"BUIBool",new byte[]{ProtocolUtils.FriendNodeShowAnimation}},
            {"BUIByte",new byte[]{ProtocolUtils.HeroNodeUpdateAnimation, ProtocolUtils.EventStartAnimation, ProtocolUtils.ShipBgEnd, ProtocolUtils.BattleState}},
            {"BUIShort", new byte[]{ProtocolUtils.FriendNodeUpdatePercentage}},
            {"BUIInt", new byte[]{}},
            {"BUIFloat", new byte[]{ProtocolUtils.EventRewardChangeByEvent, ProtocolUtils.EventRewardChange}},
            {"ResourceUI",new byte[]{ProtocolUtils.ResourceUI}},
            {"InitFuel", new byte[]{ProtocolUtils.InitFuel}},
            {"UpdateFuel", new byte[]{ProtocolUtils.UpdateFuel}},
            {"InitEvent", new byte[]{ProtocolUtils.InitEvent}},
            {"EventRewardStartByEvent", new byte[]{ProtocolUtils.EventRewardStartByEvent}},
            {"EventRewardReward", new byte[]{ProtocolUtils.EventRewardReward}},
            {"LivesDisplay", new byte[]{ProtocolUtils.LivesDisplay}},
            {"FriendNodeUpdateStage", new byte[]{ProtocolUtils.FriendNodeUpdateStage}},
        };

        foreach (var pair in protocols)
        {
            string protocolClassName = pair.Key;
            Type protocolClassType = System.Type.GetType(protocolClassName + "Protocol");
            foreach (byte operatorId in pair.Value)
            {
                BUIProtocol buiProtocol = Activator.CreateInstance(protocolClassType) as BUIProtocol;
                buiProtocol.operatorId = operatorId;
                _preloadBUIProtocols[operatorId] = buiProtocol;
            }
        }
    }

    /// <summary>
    /// Resetting both counters makes ids start again at 1 in the next battle; _preloadBUIProtocols
    /// is kept.
    /// </summary>
    private void uiClear()
    {
        buiProtocolList.Clear();
        buiProtocols.Clear();

        _buiProtocolId = 1;
        _maxBUIProtocolId = 0;
    }

    /// <summary>
    /// The first call for an operator id in a battle copies the template and caches it. Later calls
    /// return the same instance, so the setters in the addUIOperator methods overwrite the values
    /// from earlier calls. Each call then restamps the id through updateBUIProtocolId.
    /// </summary>
    public BUIProtocol getBUIProtocolByOperatorId(byte operatorId)
    {
        BUIProtocol protocol;
        if (!buiProtocols.TryGetValue(operatorId, out protocol))
        {
            protocol = getBUIProtocol(operatorId);
            buiProtocols[operatorId] = protocol;
        }
        updateBUIProtocolId(protocol);
        return protocol;
    }

    public BUIProtocol getBUIProtocol(byte operatorId)
    {
        BUIProtocol protocol;
        if (_preloadBUIProtocols.TryGetValue(operatorId, out protocol))
        {
            return protocol.shallowCopy() as BUIProtocol;
        }
        return null;
    }

    /// <summary>
    /// A protocol keeps its id only while it is the most recently stamped one. Example: A is
    /// stamped 1 and B is stamped 2; touching A again gives it 3, since the max is 2, and touching
    /// A once more leaves it at 3. A fresh protocol with id 0 is always stamped, even when
    /// _maxBUIProtocolId is 0.
    /// </summary>
    private void updateBUIProtocolId(BUIProtocol protocol)
    {
        if(protocol.id != 0 && protocol.id == _maxBUIProtocolId){
            return;
        }
        protocol.id = _buiProtocolId;
        _maxBUIProtocolId = _buiProtocolId;
        ++_buiProtocolId;
    }

    #endregion

    /// <summary>
    /// Only Operator mode records UI operations; in every other mode the gated addUIOperator
    /// methods return without touching any table or counter.
    /// </summary>
    private bool checkOperator(){
        if (SingletonData<Director>.Instance.operateMode != OperateMode.Operator)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Creates every table that battleClear and the lookups dereference, so it has to run before
    /// any of them.
    /// </summary>
    protected override void OnInit()
    {
        OnInitINode();
        OnInitSpine();
        OnInitUI();
    }

    public void battleClear()
    {
        nodeClear();
        uiClear();
        spineClear();
    }

    /// <summary>
    /// Each typed adder follows the same pattern: check the mode, get or create the per-battle
    /// instance for the fixed operator id, restamp its id, then overwrite its payload fields.
    /// </summary>
    public void addUIOperatorInitEvent(byte type, float delay, byte color)
    {
        if(!checkOperator()){
            return;
        }
        InitEventProtocol protocol = (InitEventProtocol)getBUIProtocolByOperatorId(ProtocolUtils.InitEvent);   
        protocol.type = type;
        protocol.delay = delay;
        protocol.color = color;    
    }

    /// <summary>
    /// This adder has no checkOperator gate, so it records the event in every operate mode.
    /// </summary>
    public void addUIOperatorEventRewardStartByEvent(byte eventType, ExtendList<BattleRewardRewardObject> objs)
    {
        EventRewardStartByEventProtocol protocol = (EventRewardStartByEventProtocol)getBUIProtocolByOperatorId(ProtocolUtils.EventRewardStartByEvent);
        protocol.eventType = eventType;
        protocol.objs = objs;
    }

    public void addUIOperatorEventRewardReward(byte rewardId, float count)
    {
        if(!checkOperator()){
            return;
        }
        EventRewardRewardProtocol protocol = (EventRewardRewardProtocol)getBUIProtocolByOperatorId(ProtocolUtils.EventRewardReward);
        protocol.rewardId = rewardId;
        protocol.count = count;
    }

    public void addUIOperatorFriendNodeUpdateStage(int prevStage, int stage, bool reward)
    {
        if(!checkOperator()){
            return;
        }
        FriendNodeUpdateStageProtocol protocol = (FriendNodeUpdateStageProtocol)getBUIProtocolByOperatorId(ProtocolUtils.FriendNodeUpdateStage);
        protocol.prevStage = prevStage;
        protocol.stage = stage;
        protocol.reward = reward;
    }

    public void addUIOperatorInitFuel(int type, float fuel, float animePercent)
    {
        if (!checkOperator())
        {
            return;
        }
        InitFuelProtocol protocol = (InitFuelProtocol)getBUIProtocolByOperatorId(ProtocolUtils.InitFuel);
        protocol.type = type;
        protocol.fuel = fuel;
        protocol.animePercent = animePercent;
    }

    public void addUIOperatorUpdateFuel(int type, float percent)
    {
        if (!checkOperator())
        {
            return;
        }
        UpdateFuelProtocol protocol = (UpdateFuelProtocol)getBUIProtocolByOperatorId(ProtocolUtils.UpdateFuel);
        protocol.type = type;
        protocol.percent = percent;
    }

    /// <summary>
    /// Records an operator that carries no payload: the call only makes sure the instance exists in
    /// buiProtocols and refreshes its id.
    /// </summary>
    public void addUIOperator(byte operatorId)
    {
        if (!checkOperator())
        {
            return;
        }
        getBUIProtocolByOperatorId(operatorId);
    }

    public void addUIOperatorBool(byte operatorId, bool boolObject)
    {
        if(!checkOperator()){
            return;
        }
        BUIBoolProtocol protocol = (BUIBoolProtocol)getBUIProtocolByOperatorId(operatorId);
        protocol.boolObject = boolObject;
    }

    /// <summary>
    /// byteObject defaults to 0 when the caller passes only the operator id.
    /// </summary>
    public void addUIOperatorByte(byte operatorId, byte byteObject = 0)
    {
        if(!checkOperator()){
            return;
        }
        BUIByteProtocol protocol = (BUIByteProtocol)getBUIProtocolByOperatorId(operatorId);
        protocol.byteObject = byteObject;
    }

    public void addUIOperatorShort(byte operatorId, short shortObject)
    {
        if(!checkOperator()){
            return;
        }
        BUIShortProtocol protocol = (BUIShortProtocol)getBUIProtocolByOperatorId(operatorId);
        protocol.shortObject = shortObject;
    }

    public void addUIOperatorInt(byte operatorId, int intObject)
    {
        if(!checkOperator()){
            return;
        }
        BUIIntProtocol protocol = (BUIIntProtocol)getBUIProtocolByOperatorId(operatorId);
        protocol.intObject = intObject;
    }

    public void addUIOperatorFloat(byte operatorId, float floatObject)
    {
        if(!checkOperator()){
            return;
        }
        BUIFloatProtocol protocol = (BUIFloatProtocol)getBUIProtocolByOperatorId(operatorId);
        protocol.floatObject = floatObject;
    }

    public void addUIOperatorResource(int score, int gold, bool newRecord)
    {
        if (!checkOperator())
        {
            return;
        }
        ResourceUIProtocol protocol = (ResourceUIProtocol)getBUIProtocolByOperatorId(ProtocolUtils.ResourceUI);
        protocol.score = score;
        protocol.gold = gold;
        protocol.newRecord = newRecord;
    }

    /// <summary>
    /// Has no mode gate and no per-operator caching. Every call appends a new copy of the
    /// LivesDisplay template to buiProtocolList and stamps it, so several can coexist in one
    /// battle, and the caller fills in the returned instance.
    /// </summary>
    public LivesDisplayProtocol addUIOperatorLivesDisplay()
    {
        LivesDisplayProtocol protocol = getBUIProtocol(ProtocolUtils.LivesDisplay) as LivesDisplayProtocol;
        buiProtocolList.Add(protocol);
        updateBUIProtocolId(protocol);
        return protocol;
    }
}
