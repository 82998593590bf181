/*
 * Mirrors a game that runs elsewhere. In start the rule registers as a Photon receive listener,
 * and receiveMessage sends event codes 1, 2 and 5 to three binary decoders. Code 1 packets create
 * or refresh scene nodes: each node's protocol is looked up by id in the shared ProtocolUtils
 * singleton, and a node is built from its class name when none is found. Code 2 packets detach
 * nodes by id, and code 5 packets carry UI operations that are decoded into BUIProtocol objects
 * and replayed onto battleUI, the battle node or a per-id table of progress bars. Each frame,
 * update walks the linked node chain from the base scene, and stop unregisters the listener before
 * teardown.
 */
using FyberPlugin;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GamePlay
{

    /// <summary>
    /// Implements PhotonClientDelegate so PhotonUtils can hand it raw event packets; it is
    /// registered for them only between start and stop.
    /// </summary>
    public class ObserverRule : Rule, PhotonClientDelegate
    {
        /// <summary>
        /// Both init calls run in the constructor, so _progressNodeObjs exists before any message
        /// can arrive, since the listener is only added in start.
        /// </summary>
        public ObserverRule(Dictionary<string, object> parameters = null)
            : base(parameters)
        {
            initNode();
            initUI();
        }

        #region Node
        /// <summary>
        /// Progress bars keyed by the id in lives-display protocols; entries are added when
        /// operatorType is 1, cleaned and removed for any other type, and cleared by stopUI.
        /// </summary>
        private Dictionary<ushort, ProgressNodeObject> _progressNodeObjs;

        private void initNode()
        {

        }

        /// <summary>
        /// Follows the singly linked chain from baseNode.baseScene through each next, giving every
        /// node the same frame delta; a null baseScene makes the loop do nothing.
        /// </summary>
        private void updateNode(float dt)
        {
            INode node = this.baseNode.baseScene;
            while (node != null)
            {
                node.observerUpdate(dt);
                node = node.next;
            }
        }

        private void stopNode()
        {

        }

        /// <summary>
        /// Packet layout: a ushort count, then per entry a class id byte, a ushort node id, a
        /// ushort name id present only when the class id is 6, a one-byte length converted by
        /// ProtocolConvert.toProInt, and that many payload bytes.
        /// </summary>
        private void receiveMessageUnitUpdate(byte[] eventData)
        {
            MemoryStream ms = new MemoryStream(eventData);
            BinaryReader br = new BinaryReader(ms);
            ushort receiveObjCount = br.ReadUInt16();
            List<ReceiveNodeObject> receiveObjs = new List<ReceiveNodeObject>(receiveObjCount);
            for (ushort i = 0; i < receiveObjCount; ++i)
            {
                ReceiveNodeObject receiveObj = new ReceiveNodeObject();
                receiveObj.classId = br.ReadByte();
                receiveObj.id = br.ReadUInt16();
                // Only class id 6 entries carry a name id; for any other class nameId keeps its
                // default value, which createNode still receives.
                if (receiveObj.classId == 6)
                {
                    receiveObj.nameId = br.ReadUInt16();
                }
                // ReadBytes returns fewer bytes than asked for if the stream ends early, so a
                // short packet gives a short payload instead of an error here.
                int size = ProtocolConvert.toProInt(br.ReadByte());
                receiveObj.bs = br.ReadBytes(size);
                receiveObjs.Add(receiveObj);
            }
            ms.Close();
            br.Close();

            // Entries are applied in ascending node id order, not arrival order; ids arriving as
            // 9, 3, 5 are processed as 3, 5, 9.
            receiveObjs.Sort((x, y) => x.id.CompareTo(y.id));

            foreach (ReceiveNodeObject nodeObj in receiveObjs.ToArray())
            {
                ushort id = nodeObj.id;
                byte classId = nodeObj.classId;
                ushort nameId = nodeObj.nameId;
                byte[] bs = nodeObj.bs;
                MemoryStream bs_ms = new MemoryStream(bs);
                BinaryReader bs_br = new BinaryReader(bs_ms);
                // No protocol registered under this id means the node is new: it is created from
                // its class and name ids, and its protocol gets onEnable(id) before any payload is
                // read.
                INodeProtocol protocol = SingletonData<ProtocolUtils>.Instance.getINodeProtocolById(id);
                if (protocol == null)
                {
                    INode node = createNode(classId, nameId);
                    protocol = node.protocol;
                    protocol.onEnable(id);
                }
                // Each payload has its own reader, so a protocol that reads less than its payload
                // cannot shift the parsing of later entries.
                protocol.readBytes(bs_br);
                bs_ms.Close();
                bs_br.Close();
            }
        }

        private void receiveMessageUnitRemove(byte[] eventData)
        {
            //n = receive node id object count
            // id:short
            // n(id)

            MemoryStream ms = new MemoryStream(eventData);
            BinaryReader br = new BinaryReader(ms);
            int receiveObjCount = br.ReadInt32();
            // The count is a 32-bit int and must fit in the bytes left. With a 10-byte packet, 4
            // bytes hold the count and 6 remain, so counts up to 3 pass; 4 or more, or a negative
            // count, return early with nothing removed.
            if (receiveObjCount < 0 || receiveObjCount > (ms.Length - ms.Position) / sizeof(ushort))
            {
                ms.Close();
                br.Close();
                return;
            }
            List<ushort> removeObjs = new List<ushort>(receiveObjCount);
            for (int i = 0; i < receiveObjCount; ++i)
            {
                removeObjs.Add(br.ReadUInt16());
            }
            ms.Close();
            br.Close();

            // Ids are handled in ascending order, and an id with no registered protocol is
            // skipped.
            removeObjs.Sort((ushort x, ushort y) => x.CompareTo(y));

            foreach (ushort nodeId in removeObjs.ToArray())
            {
                INodeProtocol protocol = SingletonData<ProtocolUtils>.Instance.getINodeProtocolById(nodeId);
                if (protocol != null)
                {
                    // Removal goes through the protocol's reference to its node, detaching that
                    // node from its parent.
                    protocol.node.removeFromParent();
                }
            }
        }

        /// <summary>
        /// Maps the class id to a name through ProtocolUtils.classNames and creates the matching
        /// prefab. Spine nodes come from cacheMgr instead, keyed by the animation name that nameId
        /// selects in spineAnimeMap2. An unrecognised class name is logged and null is returned.
        /// </summary>
        private INode createNode(ushort classId, ushort nameId)
        {
            INode node = null;
            string className = SingletonData<ProtocolUtils>.Instance.classNames[classId];
            if (StringConvert.equals(className, "CCNode"))
            {
                node = GameObjectCreate.createByPrefab<CCNode>("Node", null);
            }
            else if (StringConvert.equals(className, "CCSprite"))
            {
                node = GameObjectCreate.createByPrefab<CCSprite>("Sprite", null);
            }
            else if (StringConvert.equals(className, "CCLabelTTF"))
            {
                node = GameObjectCreate.createByPrefab<CCLabelTTF>("CCLabelTTF", null);
            }
            else if (StringConvert.equals(className, "CCNodeColor"))
            {
                node = GameObjectCreate.createByPrefab<CCNodeColor>("NodeColor", null);
            }
            else if (StringConvert.equals(className, "CCParticleSystem"))
            {
                node = GameObjectCreate.createByPrefab<CCParticleSystem>("ParticleSystem", null);
            }
            else if (StringConvert.equals(className, "Spine"))
            {
                string name = SingletonData<ProtocolUtils>.Instance.spineAnimeMap2[nameId];
                node = cacheMgr.getSkeletonAnimationForKey(name);
            }
            else
            {
                // error
                Debug.Log("protocol not found:" + className);
            }
            return node;
        }
        #endregion


        #region UI

        private void initUI()
        {
            // The dictionary is created once here; stopUI only clears it, so the same instance
            // lasts for the life of the rule.
            _progressNodeObjs = new Dictionary<ushort, ProgressNodeObject>();
        }

        private void updateUI()
        {

        }

        private void stopUI()
        {
            _progressNodeObjs.Clear();
        }

        /// <summary>
        /// UI packet layout: a single count byte, so at most 255 entries, then per entry an
        /// operator id byte, a ushort id, an Int16 length passed through toProInt, and that many
        /// payload bytes.
        /// </summary>
        private void receiveMessageUIAnimation(byte[] eventData)
        {
            MemoryStream ms = new MemoryStream(eventData);
            BinaryReader br = new BinaryReader(ms);
            byte receiveObjCount = br.ReadByte();
            List<ReceiveBUIObject> receiveObjs = new List<ReceiveBUIObject>(receiveObjCount);
            for (int i = 0; i < receiveObjCount; ++i)
            {
                ReceiveBUIObject receiveObj = new ReceiveBUIObject();
                receiveObj.operatorId = br.ReadByte();
                receiveObj.id = br.ReadUInt16();
                int size = ProtocolConvert.toProInt(br.ReadInt16());
                receiveObj.bs = br.ReadBytes(size);
                receiveObjs.Add(receiveObj);
            }
            ms.Close();
            br.Close();

            // Operations are replayed by ascending id, not arrival order; List.Sort is not stable,
            // so entries with equal ids have no fixed relative order.
            receiveObjs.Sort((x, y) => x.id.CompareTo(y.id));

            foreach (ReceiveBUIObject buiObj in receiveObjs.ToArray())
            {
                byte operatorId = buiObj.operatorId;
                byte[] bs = buiObj.bs;
                MemoryStream bs_ms = new MemoryStream(bs);
                BinaryReader bs_br = new BinaryReader(bs_ms);
                // The protocol looked up by operator id is filled by readBytes and then
                // dispatched, and its own operatorId field selects the branch in
                // receiveOperatorProtocol.
                BUIProtocol protocol = SingletonData<ProtocolUtils>.Instance.getBUIProtocol(operatorId);
                protocol.readBytes(bs_br);
                receiveOperatorProtocol(protocol);
                bs_ms.Close();
                bs_br.Close();
            }
        }

        /// <summary>
        /// Dispatches on operatorId and casts the protocol to the subtype that carries that
        /// operation's fields; for example, 9 reads type and percent from UpdateFuelProtocol.
        /// Values outside 1 to 26 match no case and have no effect. If the protocol is not of the
        /// subtype that a case expects, the cast throws InvalidCastException.
        /// </summary>
        private void receiveOperatorProtocol(BUIProtocol protocol)
        {
            switch (protocol.operatorId)
            {
                case 1:
                    {
                        battleUI.shipStartAnimation();
                    }
                    break;
                case 2:
                    {
                        battleUI.shipStopAnimation();
                    }
                    break;
                case 3:
                    {
                        battleUI.heroStartAnimation();
                    }
                    break;
                case 4:
                    {
                        battleUI.heroAttackedEffect(true);
                    }
                    break;
                case 5:
                    {
                        BUIByteProtocol bb = (BUIByteProtocol)protocol;
                        battleUI.heroNodeUpdateAnimation(ProtocolConvert.toProInt(bb.byteObject), true);
                    }
                    break;
                case 6:
                    {
                        battleUI.runPickupGoldAnimation();
						break;
                    }
					case 7:
					{
						ResourceUIProtocol bb = (ResourceUIProtocol)protocol;
						battleUI.uiNode.updateResource(bb.score, bb.gold, bb.newRecord);
						break;
					}
				case 8:
                    {
                        InitFuelProtocol initProtocol =  (InitFuelProtocol)protocol;
                        // The type number from the wire is cast directly to AttackUI.FuelNodeType,
                        // so the sender's numbering must match the enum's values.
                        battleUI.initFuel((AttackUI.FuelNodeType)initProtocol.type, initProtocol.fuel, initProtocol.animePercent);
                    }
                    break;
                case 9:
                    {
                        UpdateFuelProtocol updateProtocol = (UpdateFuelProtocol)protocol;
                        battleUI.updatePercent((AttackUI.FuelNodeType)updateProtocol.type, updateProtocol.percent);
                    }
                    break;
                case 10:
                    {
                        battleUI.runFullAnimeAction();
                    }
                    break;
                case 11:
                    {
                        InitEventProtocol b = (InitEventProtocol)protocol;
                        battleUI.initEvent(b.type, b.delay);
                    }
                    break;
                case 12:
                    {
                        battleUI.resetEvent();
                    }
                    break;
                case 13:
                    {
                        BUIByteProtocol b = (BUIByteProtocol)protocol;
                        battleUI.eventStartAnimation(b.byteObject);
                    }
                    break;
                case 14:
                    {
                        EventRewardStartByEventProtocol b = (EventRewardStartByEventProtocol)protocol;
                        battleUI.eventRewardStartByEvent(b.eventType, b.objs);
                    }
                    break;
                case 15:
                    {
                        BUIFloatProtocol b = (BUIFloatProtocol)protocol;
                        battleUI.eventRewardChangeByEvent(b.floatObject);
                    }
                    break;
                case 16:
                    {
                        battleUI.eventRewardStopByEvent();
                    }
                    break;
                case 17:
                    {
                        EventRewardRewardProtocol bb = (EventRewardRewardProtocol)protocol;
                        battleUI.eventRewardReward(bb.rewardId, bb.count);
                    }
                    break;
                case 18:
                    {
                        battleUI.eventRewardStart();
                    }
                    break;
                case 19:
                    {
                        battleUI.eventRewardStop();
                    }
                    break;
                case 20:
                    {
                        BUIFloatProtocol b = (BUIFloatProtocol)protocol;
                        battleUI.eventRewardChange(b.floatObject);
                    }
                    break;
                case 21:
                    {
                        receiveMessageLivesDisplay(protocol);
                    }
                    break;
                case 22:
                    {
                        BUIBoolProtocol b = (BUIBoolProtocol)protocol;
                        battleUI.friendNodeShowAnimation(b.boolObject);
                    }
                    break;
                case 23:
                    {
                        BUIShortProtocol b = (BUIShortProtocol)protocol;
                        // The short is converted with toProFloat using a factor of 100f before it
                        // is passed on as the percentage.
                        battleUI.friendNodeUpdatePercentage(ProtocolConvert.toProFloat(b.shortObject, 100f));
                    }
                    break;
                case 24:
                    {
                        FriendNodeUpdateStageProtocol b = (FriendNodeUpdateStageProtocol)protocol;
                        battleUI.friendNodeUpdateStage(b.prevStage, b.stage, b.reward);
                    }
                    break;
                case 25:
                    {
                        BUIByteProtocol bb = (BUIByteProtocol)protocol;
                        // Posts Ship.ShipBgEndNotification through noticeCenter, so observers of
                        // that notification react on this client as well.
                        noticeCenter.Post(Ship.ShipBgEndNotification);
                    }
                    break;
                case 26:
                    {
                        BUIByteProtocol bb = (BUIByteProtocol)protocol;
                        // Requires baseNode to be a BattleNode, or the cast throws; byte 1 begins
                        // the battle, byte 2 stops the game by force, and any other value does
                        // nothing.
                        BattleNode node = (BattleNode)baseNode;
                        switch (bb.byteObject)
                        {
                            case 1:
                                {
                                    node.battleBegin();
                                }
                                break;
                            case 2:
                                {
                                    node.stopGameByForce();
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// A new bar's class is chosen by nameId 1 to 5 through a name string, resolved with
        /// GamePlayCommon.getClassName and DataUtils.getType, created by the DataUtils activator,
        /// and bound to this rule's baseNode.
        /// </summary>
        private void receiveMessageLivesDisplay(BUIProtocol protocol)
        {
            LivesDisplayProtocol livesProtocol = (LivesDisplayProtocol)protocol;
            if (livesProtocol.operatorType == 1)
            {
                ProgressNodeObject pno;
                if (!_progressNodeObjs.TryGetValue(livesProtocol.id, out pno))
                {
                    string name = null;
                    switch (livesProtocol.nameId)
                    {
                        case 5:
                            {
                                name = "BossProgressNodeObject";
                            }
                            break;
                        case 4:
                            {
                                name = "MiniBossProgressNodeObject";
                            }
                            break;
                        case 3:
                            {
                                name = "MonsterProgressNodeObject";
                            }
                            break;
                        case 2:
                            {
                                name = "HeroProgressNodeObject";
                            }
                            break;
                        case 1:
                            {
                                name = "EliteMinionProgressNodeObject";
                            }
                            break;
                    }

                    Type type = DataUtils.getType(GamePlayCommon.getClassName(name));
                    pno = SingletonData<DataUtils>.Instance.getActivator<ProgressNodeObject>(type);
                    pno.baseNode = this.baseNode;
                    pno.visible = true;
                    _progressNodeObjs[livesProtocol.id] = pno;
                }
                // New and existing bars both take visibility, opacity and an x, y position (z is
                // 0) from every type 1 packet.
                pno.visible = livesProtocol.visible;
                pno.opacity = livesProtocol.opacity;
                pno.position = new Vector3(livesProtocol.x, livesProtocol.y);
            }
            else
            {
                ProgressNodeObject pno;
                if (_progressNodeObjs.TryGetValue(livesProtocol.id, out pno))
                {
                    // The bar is cleaned before its entry is dropped; a removal for an id that has
                    // no bar is ignored.
                    pno.clean();
                    _progressNodeObjs.Remove(livesProtocol.id);
                }
            }
        }
        #endregion

        /// <summary>
        /// Listening starts only after base.start, so no packet is handled before the base rule has
        /// started.
        /// </summary>
        public override void start()
        {
            base.start();
            SingletonData<PhotonUtils>.Instance.addReceiveListener(this);
        }

        public override void update(float dt)
        {
            // Nodes are refreshed after the base rule's own update each frame.
            base.update(dt);
            updateNode(dt);
        }

        public override void stop()
        {
            // Unregistering comes first, so no message is handled while the nodes and base rule
            // shut down.
            SingletonData<PhotonUtils>.Instance.removeReceiveListener(this);
            stopNode();
            base.stop();
        }

        /// <summary>
        /// Only event codes 1, 2 and 5 are handled; any other code is ignored.
        /// </summary>
        public void receiveMessage(byte eventCode, byte[] eventData)
        {
            switch (eventCode)
            {
                case 1:
                    {
                        receiveMessageUnitUpdate(eventData);
                    }
                    break;
                case 2:
                    {
                        receiveMessageUnitRemove(eventData);
                    }
                    break;
                case 5:
                    {
                        receiveMessageUIAnimation(eventData);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Holds one UI entry between parsing and sorted replay: the operator id that selects the
    /// protocol, the id used as the sort key, and the raw payload.
    /// </summary>
    class ReceiveBUIObject
    {
        public byte operatorId;
        public ushort id;
        public byte[] bs;
    }
}
